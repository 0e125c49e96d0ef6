// Stands in for the ad plug-in's ad spaces (fetch, display, remove); no ad ever arrives, so nothing is shown.
using System.Collections.Generic;

public static class FlurryAds
{
	private static readonly HashSet<string> _fetchedSpaces = new HashSet<string>();

	static FlurryAds()
	{
		UnityEngine.Engine.Resetting += delegate { _fetchedSpaces.Clear(); };
	}

	public static void fetchAdForSpace(string pSpace)
	{
		_fetchedSpaces.Add(pSpace);
	}

	/// <summary>
	/// Returns whether an ad is shown in the space; there is none to show, fetched or not.
	/// </summary>
	public static bool displayAdForSpace(string pSpace)
	{
		UnityEngine.Debug.Log((_fetchedSpaces.Contains(pSpace) ? "No ad arrived for space " : "No ad fetched for space ") + pSpace);
		return false;
	}

	public static void removeAdFromSpace(string pSpace)
	{
		_fetchedSpaces.Remove(pSpace);
	}
}
