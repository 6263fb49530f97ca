// Stand-in for the Flurry Android analytics wrapper: sessions and events are recorded (Events) and logged.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAgent
{
	private static readonly FlurryAgent instance = new FlurryAgent();
	public static FlurryAgent Instance { get { return instance; } }

	public readonly List<string> Events = new List<string>();
	public readonly List<Dictionary<string, string>> Parameters = new List<Dictionary<string, string>>();
	public bool SessionOpen { get; private set; }

	/// <summary>
	/// The apiKey is ignored; the real agent starts the session for the app that key identifies.
	/// </summary>
	public void onStartSession(string apiKey) { SessionOpen = true; Debug.Log("Flurry: start session"); }
	public void onEndSession() { SessionOpen = false; Debug.Log("Flurry: end session"); }
	public void logEvent(string eventId) { logEvent(eventId, null); }
	public void logEvent(string eventId, Dictionary<string, string> parameters)
	{
		Events.Add(eventId);
		Parameters.Add(parameters);
		Debug.Log("Flurry: " + eventId);
	}
}
