// Stand-in for the Flurry analytics plugin's FlurryAnalytics: events are written to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAnalytics
{
	static FlurryAnalytics instance;

	readonly Dictionary<string, DateTime> timedEvents = new Dictionary<string, DateTime>();

	public static FlurryAnalytics Instance()
	{
		if (instance == null)
			instance = new FlurryAnalytics();
		return instance;
	}

	public void LogEvent(string eventName)
	{
		Debug.Log("Flurry: " + eventName);
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		if (isTimed)
			timedEvents[eventName] = DateTime.UtcNow;
		Debug.Log("Flurry: " + eventName + (isTimed ? " (timed)" : "") + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
	}

	public void LogTimedEvent(string eventName)
	{
		timedEvents[eventName] = DateTime.UtcNow;
		Debug.Log("Flurry: " + eventName + " started");
	}

	/// <summary>
	/// Here the duration is only measured from the UTC start in timedEvents and logged; the real
	/// plugin reports timed events to Flurry.
	/// </summary>
	public void EndTimedEvent(string eventName)
	{
		DateTime start;
		if (timedEvents.TryGetValue(eventName, out start))
		{
			timedEvents.Remove(eventName);
			Debug.Log("Flurry: " + eventName + " ended after " + (DateTime.UtcNow - start).TotalSeconds.ToString("0.0") + " s");
		}
		else
			Debug.Log("Flurry: " + eventName + " ended, but was never started");
	}
}
