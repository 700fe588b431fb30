// Stands in for Google Analytics for Unity (GoogleAnalyticsV3, AppViewHitBuilder, EventHitBuilder): hits go to the log.
using UnityEngine;

/// <summary>
/// Only writes the hit to the log, where the real plug-in sends it to Google Analytics.
/// </summary>
public class AppViewHitBuilder
{
	internal string screenName;

	public AppViewHitBuilder SetScreenName(string screenName)
	{
		this.screenName = screenName;
		return this;
	}
}

public class EventHitBuilder
{
	internal string category, action, label;

	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction)
	{
		action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel(string eventLabel)
	{
		label = eventLabel;
		return this;
	}
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(AppViewHitBuilder builder)
	{
		Debug.Log("GoogleAnalytics screen " + builder.screenName);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Debug.Log("GoogleAnalytics event " + builder.category + "/" + builder.action + "/" + builder.label);
	}
}
