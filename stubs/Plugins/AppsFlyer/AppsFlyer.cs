// Stands in for the AppsFlyer Unity plug-in: tracked events go to the log.
using UnityEngine;

public static class AppsFlyer
{
	public static void trackEvent(string eventName, string eventValue)
	{
		// Only logs here, where the AppsFlyer plug-in sends the event to AppsFlyer.
		Debug.Log("AppsFlyer event " + eventName + ": " + eventValue);
	}
}
