// Google Analytics: a small replacement with only the members that GAHelper calls; it writes each hit
// that it receives to the console with its fields.
using System;

public class GoogleAnalyticsV4
{
	public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4 ();

	public void StartSession ()
	{
		Console.WriteLine ("analytics hit: session start");
	}

	public void LogEvent (EventHitBuilder builder)
	{
		Console.WriteLine ("analytics hit: event " + builder);
	}

	public void LogTiming (string timingCategory, long timingInterval, string timingName, string timingLabel)
	{
		Console.WriteLine ("analytics hit: timing category=" + timingCategory + " interval=" + timingInterval + " name=" + timingName + " label=" + timingLabel);
	}
}

public class EventHitBuilder
{
	string category, action, label;
	long value;

	public EventHitBuilder SetEventCategory (string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction (string eventAction) { action = eventAction; return this; }
	public EventHitBuilder SetEventLabel (string eventLabel) { label = eventLabel; return this; }
	public EventHitBuilder SetEventValue (long eventValue) { value = eventValue; return this; }

	public override string ToString ()
	{
		return "category=" + category + " action=" + action + " label=" + label + " value=" + value;
	}
}
