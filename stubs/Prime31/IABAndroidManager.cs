// Stands in for the Prime31 Android in-app billing plug-in's callback host: the component and its
// static events, raised by the IABAndroid stand-in.
using System;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
#pragma warning disable 67 // no store here: nothing succeeds, is cancelled or restored
	public static event Action<bool> billingSupportedEvent;
	/// <summary>(productId, developer payload)</summary>
	public static event Action<string, string> purchaseSucceededEvent;
	public static event Action<string, string> purchaseCancelledEvent;
	public static event Action<string, string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;
	public static event Action<string> transactionRestoreFailedEvent;
#pragma warning restore 67

	internal static void RaiseBillingSupported(bool pSupported)
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent(pSupported);
	}

	internal static void RaisePurchaseFailed(string pProductId, string pPayload)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(pProductId, pPayload);
	}

	internal static void RaiseRestoreFailed(string pReason)
	{
		if (transactionRestoreFailedEvent != null)
			transactionRestoreFailedEvent(pReason);
	}
}
