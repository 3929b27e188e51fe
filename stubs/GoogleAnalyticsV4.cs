// Stand-in for the Google Analytics plug-in, not the plug-in: sessions and events are written to
// the log and sent nowhere.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void StartSession()
	{
		Debug.Log("Analytics session started");
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("Analytics event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
