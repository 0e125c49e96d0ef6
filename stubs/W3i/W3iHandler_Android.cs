// Stands in for the W3i offers SDK's Android callback host: the component and its static events, raised
// by the W3iCore_Android stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public class W3iHandler_Android : MonoBehaviour
{
#pragma warning disable 67 // there is never a balance to transfer here
	public static event Action<List<Balance_Android>> e_didTransferBalance;
#pragma warning restore 67
	public static event Action<bool> e_didFeaturedOfferLoad;
	public static event Action<bool> e_didDismissInterstitial;

	internal static void RaiseFeaturedOfferLoad(bool pLoaded)
	{
		if (e_didFeaturedOfferLoad != null)
			e_didFeaturedOfferLoad(pLoaded);
	}

	internal static void RaiseDismissInterstitial(bool pOk)
	{
		if (e_didDismissInterstitial != null)
			e_didDismissInterstitial(pOk);
	}
}
