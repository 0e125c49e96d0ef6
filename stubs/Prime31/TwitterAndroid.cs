// Stands in for the Prime31 Android Twitter plug-in's calls. There is no Twitter account here: nobody is
// logged in, the login dialog answers on TwitterAndroidManager.loginDidFailEvent, and a post is dropped.
using UnityEngine;

public static class TwitterAndroid
{
	public static void init(string pConsumerKey, string pConsumerSecret)
	{
	}

	public static bool isLoggedIn()
	{
		return false;
	}

	public static void showLoginDialog()
	{
		TwitterAndroidManager.RaiseLoginFailed("not connected");
	}

	public static void postUpdate(string pStatus)
	{
		Debug.Log("TwitterAndroid: not logged in, not posted: " + pStatus);
	}
}
