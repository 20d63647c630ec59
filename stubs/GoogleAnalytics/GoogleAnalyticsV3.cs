// Stand-in for the Google Analytics plug-in component (GoogleAnalyticsV3): each screen and event
// is written as one line to the log; nothing is sent over the network.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Debug.Log("GA screen: " + title);
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Debug.Log("GA event: " + category + "/" + action + "/" + label + "/" + value);
	}
}
