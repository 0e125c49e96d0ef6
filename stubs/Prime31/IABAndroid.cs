// Stands in for the Prime31 Android in-app billing plug-in's calls. There is no store here: billing is
// not supported, every purchase fails and no transaction is restored; the answers come on
// IABAndroidManager's events.
using UnityEngine;

public static class IABAndroid
{
	private static bool sLogging;

	public static void init(string pPublicKey)
	{
		IABAndroidManager.RaiseBillingSupported(false);
	}

	public static void enableLogging(bool pShouldEnable)
	{
		sLogging = pShouldEnable;
	}

	public static void purchaseProduct(string pProductId)
	{
		if (sLogging)
			Debug.Log("IABAndroid: purchase " + pProductId + " failed, no store");
		IABAndroidManager.RaisePurchaseFailed(pProductId, "");
	}

	public static void restoreTransactions()
	{
		IABAndroidManager.RaiseRestoreFailed("billing not supported");
	}
}
