// Stands in for the Flurry analytics service: it prints each event with its parameters to the log, and a timed event's length when it ends.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAnalytics
{
	private static readonly Dictionary<string, float> sTimedEventStarts = new Dictionary<string, float>();

	static FlurryAnalytics()
	{
		Engine.Resetting += () => sTimedEventStarts.Clear();
	}

	public static void logEvent(string pEventName, Dictionary<string, string> pParameters, bool pIsTimed)
	{
		if (pIsTimed)
			sTimedEventStarts[pEventName] = Time.realtimeSinceStartup;
		string parameters = string.Join(", ", pParameters.Select(p => p.Key + "=" + p.Value));
		Debug.Log("Analytics: " + pEventName + (pIsTimed ? " (timed)" : "") + " {" + parameters + "}");
	}

	public static void endTimedEvent(string pEventName)
	{
		float start;
		if (!sTimedEventStarts.TryGetValue(pEventName, out start))
			return;
		sTimedEventStarts.Remove(pEventName);
		Debug.Log("Analytics: " + pEventName + " ended after " + (Time.realtimeSinceStartup - start).ToString("0.0") + " s");
	}
}
