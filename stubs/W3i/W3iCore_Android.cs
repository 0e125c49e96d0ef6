// Stands in for the W3i offers SDK's Android calls. There are no offers here: the featured offer never
// loads (W3iHandler_Android.e_didFeaturedOfferLoad answers false), the offer wall shows nothing, an
// interstitial shows nothing and is dismissed at once, and there is no balance to redeem.
using UnityEngine;

public static class W3iCore_Android
{
	public static void initialization(int pAppId, string pAppName, string pPackageName, string pDeviceId, bool pDebug)
	{
		Debug.Log("W3i: initialized " + pAppName + " (" + pAppId + ")");
	}

	public static void showOfferWall()
	{
		Debug.Log("W3i: no offers");
	}

	public static void showInterstitial()
	{
		Debug.Log("W3i: no interstitial");
		W3iHandler_Android.RaiseDismissInterstitial(false);
	}

	public static void getFeaturedOffer()
	{
		W3iHandler_Android.RaiseFeaturedOfferLoad(false);
	}

	public static void showCachedFeaturedOffer()
	{
		Debug.Log("W3i: no featured offer");
	}

	public static void actionTaken(int pActionId)
	{
		Debug.Log("W3i: action " + pActionId);
	}

	public static void redeemCurrency()
	{
	}
}
