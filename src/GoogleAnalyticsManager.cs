/*
 * Exposes the scene's GoogleAnalyticsV3 component through the static instance, which Awake sets.
 */
using UnityEngine;

public class GoogleAnalyticsManager : MonoBehaviour
{
	private static GoogleAnalyticsManager _instance;
	
	public GoogleAnalyticsV3 googleAnalytics;
	
	private void Awake()
	{
		_instance = this;
	}
	
	public static GoogleAnalyticsManager instance
	{
		get { return _instance; }
	}
}
