using EVDAFEN;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FrameworkServicesTests
{
	public FrameworkServicesTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void APurchaseIsAnsweredUnpaid()
	{
		string failedProduct = null;
		bool wasCancelled = true;
		System.Action<bool, string, string> onFailed = (pCancelled, pProduct, pReason) => { wasCancelled = pCancelled; failedProduct = pProduct; };
		bool succeeded = false;
		System.Action<string, string> onSucceeded = (pProduct, pTransaction) => succeeded = true;
		PurchaseManager.Instance.PurchaseFailed += onFailed;
		PurchaseManager.Instance.PurchaseSucceeded += onSucceeded;
		try
		{
			PurchaseManager.Instance.Purchase("coins_small", 1);
			for (int i = 0; i < 100 && failedProduct == null; i++)
				Engine.Step(0.1f);
		}
		finally
		{
			PurchaseManager.Instance.PurchaseFailed -= onFailed;
			PurchaseManager.Instance.PurchaseSucceeded -= onSucceeded;
		}
		Assert.Equal("coins_small", failedProduct);
		Assert.False(wasCancelled);
		Assert.False(succeeded);
	}
}
