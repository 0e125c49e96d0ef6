/*
 * Connects the shared PurchaseManager interface to Google Play in-app billing through the Prime31
 * IABAndroid plugin. The constructor creates a host GameObject under uFuga's instance for the
 * plugin's IABAndroidManager component, reads the public key from build variables, subscribes to
 * the plugin's static events and then initializes billing. Results come back later through those
 * events, and the private handlers turn them into the base class's SignalPurchaseSuccess,
 * SignalPurchaseFailure and SignalPurchasesRestored calls. Only single-quantity purchases are
 * accepted, and product price data is not fetched here.
 */
using UnityEngine;

namespace EVDAFEN
{
    public class AndroidMarketPurchaseManager : PurchaseManager
    {
        /// <summary>
        /// Stays false until the plugin raises billingSupportedEvent, so IsAvailable reports false
        /// right after construction.
        /// </summary>
        private bool _billingAvailable = false;

        public AndroidMarketPurchaseManager()
        {
            GameObject go = new GameObject("Prime31 IABAndroidManager");
            // Parenting under uFuga's object means the plugin host is destroyed along with it.
            go.transform.parent = uFuga.Instance.gameObject.transform;
            IABAndroidManager manager = go.AddComponent<IABAndroidManager>();

            // Grab the store key from the build settings
            string storeKey;
            // If the lookup fails the error is logged and construction still goes on to init.
            if (!uFuga.BuildVariables.TryGetNamed<string>("AppStorePublicKey", out storeKey))
            {
                Debug.LogError("AppStorePublicKey build variable is not set; please set it to the Google Play public key for your account");
            }

            // Initialize
            IABAndroidManager.billingSupportedEvent += OnCheckBillingAvailable;
            // Subscribing before init means the handlers are already in place for any event that
            // init raises.
            IABAndroidManager.purchaseSucceededEvent += OnPurchaseSucceeded;
            IABAndroidManager.purchaseCancelledEvent += OnPurchaseCanceled;
            IABAndroidManager.purchaseFailedEvent += OnPurchaseFailed;
            IABAndroidManager.transactionsRestoredEvent += OnTransactionsRestored;
            IABAndroidManager.transactionRestoreFailedEvent += OnTransactionRestoreFailed;
            IABAndroid.init(storeKey);
            IABAndroid.enableLogging(true);
        }

        private void OnCheckBillingAvailable(bool pIsAvailable) { _billingAvailable = pIsAvailable; }
        /// <summary>
        /// The developer payload is not forwarded; success is reported with the product id and an
        /// empty string.
        /// </summary>
        private void OnPurchaseSucceeded(string pProductId, string pDevPayload) { Debug.Log("A purchase succeeded"); SignalPurchaseSuccess(pProductId, string.Empty); }
        /// <summary>
        /// Cancellation passes true and outright failure false as the first argument; both drop the
        /// developer payload and send an empty message.
        /// </summary>
        private void OnPurchaseCanceled(string pProductId, string pDevPayload) { SignalPurchaseFailure(true, pProductId, string.Empty); }
        private void OnPurchaseFailed(string pProductId, string pDevPayload) { SignalPurchaseFailure(false, pProductId, string.Empty); }

        private void OnTransactionsRestored() { SignalPurchasesRestored(true); }
        private void OnTransactionRestoreFailed(string pReason)
        {
            uDebug.Log(uDebug.Level.ERROR, "Failed to restore transactions: " + pReason);
            SignalPurchasesRestored(false);
        }

        public override bool IsAvailable { get { return _billingAvailable; } }

        public override void RestorePurchases()
        {
            Debug.Log("Restoring purchases");
            // Only the pending quantity is set here; the pending product id keeps whatever the
            // last Purchase stored.
            _pendingQuantity = 1;
            IABAndroid.restoreTransactions();
        }

        public override void Purchase(string pProductId, int pQuantity)
        {
            // Editor purchases fail at once, before the plugin is called.
            if (Application.isEditor)
            {
                SignalPurchaseFailure(false, pProductId, "Can't purchase in editor");
                return;
            }

            if (pQuantity != 1)
            {
                SignalPurchaseFailure(false, pProductId, "Cannot purchase quantities other than 1");
                return;
            }

            // The pending product and quantity are recorded before the plugin call, since the
            // result only arrives later through the events.
            _pendingProductId = pProductId;
            _pendingQuantity = 1;
            IABAndroid.purchaseProduct(pProductId);
        }

        public override void RequestData(string[] pProductIds)
        {
            // not implemented on this platform
        }

        /// <summary>
        /// Returns a new object with empty currency and price rather than null, unlike the dummy
        /// and iTunes managers.
        /// </summary>
        public override PurchaseProductData GetProductData(string pProductId)
        {
            // not implemented on this platform
            return new PurchaseProductData()
            {
                CurrencySymbol = string.Empty,
                Price = string.Empty
            };
        }
    }
}
