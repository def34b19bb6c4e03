// Stand-in for the Flurry Android analytics plugin: records each session start and event with its
// parameters, and prints it.
using System;
using System.Collections.Generic;

/// <summary>
/// Records sessions and events in lists and prints them; nothing is sent, ad flags are ignored.
/// </summary>
public static class FlurryAndroid
{
	public static readonly List<string> sessions = new List<string>();
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void onStartSession(string apiKey, bool initializeInAppAds, bool enableTestAds)
	{
		sessions.Add(apiKey);
		Console.WriteLine("Flurry session " + apiKey);
	}

	public static void logEvent(string eventId)
	{
		logEvent(eventId, null);
	}

	public static void logEvent(string eventId, Dictionary<string, string> parameters)
	{
		events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventId, parameters));
		string text = "Flurry event " + eventId;
		if (parameters != null)
			foreach (KeyValuePair<string, string> p in parameters) text += " " + p.Key + "=" + p.Value;
		Console.WriteLine(text);
	}
}
