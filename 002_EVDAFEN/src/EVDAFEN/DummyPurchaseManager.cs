/*
 * Purchase manager that is never available: each Purchase fails 1.5 seconds later through uFuga's
 * Delay with the message "Dummy manager", while restore and data requests do nothing and
 * GetProductData returns null.
 */
using UnityEngine;

namespace EVDAFEN
{
    public class DummyPurchaseManager : PurchaseManager
    {
        public DummyPurchaseManager()
        { }

        public override bool IsAvailable { get { return false; } }

        public override void RestorePurchases()
        { }

        public override void Purchase(string pProductId, int pQuantity)
        {
            uFuga.Instance.Delay(1.5f, () =>
            {
                SignalPurchaseFailure(false, pProductId, "Dummy manager");
            });
        }

        public override void RequestData(string[] pProductIds)
        {}

        public override PurchaseProductData GetProductData(string pProductId)
        { return null; }
    }
}
