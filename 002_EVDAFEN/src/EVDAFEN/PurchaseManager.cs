using System;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Buys products from the platform's store. Results arrive on PurchaseSucceeded and
	/// PurchaseFailed.
	/// </summary>
	public abstract class PurchaseManager
	{
		private static PurchaseManager _instance;

		/// <summary>
		/// The manager of this platform: the Android market on Android, elsewhere the dummy one
		/// (the iTunes manager is not supported).
		/// </summary>
		public static PurchaseManager Instance
		{
			get
			{
				if (_instance == null)
				{
					if (Application.platform == RuntimePlatform.Android)
						_instance = new AndroidMarketPurchaseManager();
					else
						_instance = new DummyPurchaseManager();
				}
				return _instance;
			}
		}

		/// <summary>(productId, transactionId)</summary>
		public event Action<string, string> PurchaseSucceeded;
		/// <summary>(wasCancelled, productId, reason)</summary>
		public event Action<bool, string, string> PurchaseFailed;
		public event Action<bool> PurchasesRestored;

		protected string _pendingProductId;
		protected int _pendingQuantity;

		public abstract bool IsAvailable { get; }

		public abstract void RestorePurchases();

		public abstract void Purchase(string pProductId, int pQuantity);

		public abstract void RequestData(params string[] pProductIds);

		/// <summary>
		/// Null when the product's data is not known.
		/// </summary>
		public abstract PurchaseProductData GetProductData(string pProductId);

		protected void SignalPurchaseSuccess(string pProductId, string pTransactionId)
		{
			if (PurchaseSucceeded != null)
				PurchaseSucceeded(pProductId, pTransactionId);
		}

		protected void SignalPurchaseFailure(bool pWasCancelled, string pProductId, string pReason)
		{
			if (PurchaseFailed != null)
				PurchaseFailed(pWasCancelled, pProductId, pReason);
		}

		protected void SignalPurchasesRestored(bool pSuccess)
		{
			if (PurchasesRestored != null)
				PurchasesRestored(pSuccess);
		}
	}
}
