/*
 * Opens a URL in EtceteraAndroid's web view when the flag is set, otherwise through
 * Application.OpenURL.
 */
namespace EVDAFEN
{
	using UnityEngine;

	public static class WebUtility
	{
		public static void OpenURL(string url, bool useInternalIfPossible)
		{
			if (useInternalIfPossible) {
				EtceteraAndroid.showWebView(url);
			} else {
				Application.OpenURL(url);
			}
		}
	}
}
