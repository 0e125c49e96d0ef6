// Stands in for the Prime31 Android "Etcetera" plug-in's review prompt and web view. There is no native
// dialog or browser here: the prompt is logged when it is due, the page goes to Application.OpenURL.
using UnityEngine;

public static class EtceteraAndroid
{
	private static int sLaunches;

	/// <summary>
	/// Counts a launch; the prompt is due once the count is reached.
	/// </summary>
	public static void askForReview(int pLaunchesUntilPrompt, int pHoursUntilFirstPrompt, int pHoursBetweenPrompts, string pTitle, string pMessage, string pPackageName, bool pIsAmazonAppStore)
	{
		sLaunches++;
		if (sLaunches >= pLaunchesUntilPrompt)
			askForReviewNow(pTitle, pMessage, pPackageName, pIsAmazonAppStore);
	}

	public static void askForReviewNow(string pTitle, string pMessage, string pPackageName, bool pIsAmazonAppStore)
	{
		Debug.Log("EtceteraAndroid: review prompt " + pTitle + " - " + pMessage + " (" + pPackageName + (pIsAmazonAppStore ? ", Amazon" : "") + ")");
	}

	public static void resetAskForReview()
	{
		sLaunches = 0;
	}

	public static void showWebView(string pUrl)
	{
		Application.OpenURL(pUrl);
	}
}
