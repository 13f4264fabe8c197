using UnityEngine;

// Used to write events to Google Analytics
public class GAHelper : MonoBehaviour {

	// this method is used to start a session (app start)
	public static void StartSession()
	{
		GoogleAnalyticsV4.instance.StartSession();
	}

	// Logs overview events, uses the event category
	public static void LogEvent(string eventCategory)
	{
		GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
			.SetEventCategory(eventCategory)
			.SetEventAction(" "));

		Debug.Log("GA - " + eventCategory);
	}

	// Logs more detailed events, uses an event category as well as action
	public static void LogEvent(string eventCategory, string eventAction)
	{
		GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
			.SetEventCategory(eventCategory)
			.SetEventAction(eventAction));

		Debug.Log("GA - " + eventCategory + " - " + eventAction);
	}

	// Logs very detailed events, uses an event category, action and label
	public static void LogEvent(string eventCategory, string eventAction, string eventLabel)
	{
		GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
			.SetEventCategory(eventCategory)
			.SetEventAction(eventAction)
			.SetEventLabel(eventLabel));

		Debug.Log("GA - " + eventCategory + " - " + eventAction + " - " + eventLabel);
	}

	/// <summary>
	/// Logs event which stores numeric value.
	/// </summary>
	/// <param name="eventCategory">Event category.</param>
	/// <param name="eventValue">Event value.</param>
	public static void LogEvent(string eventCategory, long eventValue)
	{
		GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder()
			.SetEventCategory(eventCategory)
			.SetEventAction(" ")
			.SetEventLabel(" ")
			.SetEventValue(eventValue)
			);
	}

	// Logs the time it took for users to finish a level
	public static void LogTiming(string category, long time, string eventAction, string eventLabel)
	{
		GoogleAnalyticsV4.instance.LogTiming(category, time, eventAction, eventLabel);

		Debug.Log("Level Time " + category + " " + time + " " + eventAction);		
	}
}
