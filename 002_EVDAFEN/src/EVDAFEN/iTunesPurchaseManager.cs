/*
 * Declares PurchaseProductData, the currency symbol and price pair returned by GetProductData, and
 * a purchase manager whose constructor, RestorePurchases and Purchase all throw
 * NotSupportedException; it reports itself unavailable and returns null product data.
 */
using System;
using UnityEngine;

namespace EVDAFEN
{
    public class PurchaseProductData
    {
        /// <summary>
        /// The Android manager fills both fields with empty strings, while the dummy manager and
        /// the iTunes manager return no object at all.
        /// </summary>
        public string CurrencySymbol;
        public string Price;
    }
    
    public class iTunesPurchaseManager : PurchaseManager
    {
        public iTunesPurchaseManager()
        {
            throw new System.NotSupportedException("This manager is not supported on this platform");
        }

        public override bool IsAvailable { get { return false; } }

        public override void RequestData(string[] pProductIds)
        {}

        public override PurchaseProductData GetProductData(string pProductId)
        { return null; }

        public override void RestorePurchases()
        {
            throw new System.NotSupportedException("This manager is not supported on this platform");
        }

        public override void Purchase(string pProductId, int pQuantity)
        {
            throw new System.NotSupportedException("This manager is not supported on this platform");
        }
    }
}
