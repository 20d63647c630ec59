/*
 * Awake registers this component as the static instance.
 */
using UnityEngine;

public class InvokeManager : MonoBehaviour
{
	private static InvokeManager _instance;
	
	private void Awake()
	{
		_instance = this;
	}
	
	public static InvokeManager instance
	{
		get { return _instance; }
	}
}
