/*
 * Holds the shared character light material, reachable through the static instance that Awake
 * sets.
 */
using UnityEngine;

public class MaterialManager : MonoBehaviour
{
	public Material characterLight;
	
	private static MaterialManager _instance;
	
	private void Awake()
	{
		_instance = this;
	}
	
	public static MaterialManager instance
	{
		get { return _instance; }
	}
}
