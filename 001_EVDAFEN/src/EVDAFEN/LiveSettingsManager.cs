using System;
using System.Collections.Generic;
using EVDAFEN.JSON;
using UnityEngine;

namespace EVDAFEN
{
    /// <summary>
    /// Tuning values from the game server's settings document: price overrides, store overrides,
    /// the starter pack, the kickback timer and switches. The defaults hold until the document
    /// arrives (and when there is no server); SettingsUpdated is raised when it does.
    /// </summary>
    public class LiveSettingsManager
    {
        public class StarterPackSettings
        {
            public int Coins;
            /// <summary>
            /// Booster ids with their counts.
            /// </summary>
            public Dictionary<string, int> Items = new Dictionary<string, int>();
        }

        public class FacebookConnectRewardSettings
        {
            public int Coins;
        }

        /// <summary>
        /// Where the settings document is fetched from; no request is made while it is empty. The
        /// host and tests set it.
        /// </summary>
        public static string SettingsURL;

        private static LiveSettingsManager _instance;

        static LiveSettingsManager()
        {
            // A fresh run of the program fetches the settings again.
            Engine.Resetting += () => _instance = null;
        }

        public static LiveSettingsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LiveSettingsManager();
                    _instance.FetchSettings();
                }
                return _instance;
            }
        }

        public event Action SettingsUpdated;

        public float KickbackTimer = 5f;
        public bool ShowBannersInBoosterScreen;
        public bool ShowFeaturedOfferInShop;
        public StarterPackSettings StarterPack = new StarterPackSettings();
        public FacebookConnectRewardSettings FacebookConnectReward = new FacebookConnectRewardSettings();

        /// <summary>
        /// The cross-promotion entries (id, url, text, param), none until the document brings some.
        /// </summary>
        public JValue Promos = JValue.EmptyArray;

        private Dictionary<string, int> _priceOverrides = new Dictionary<string, int>();
        private Dictionary<string, int> _coinIAPValueOverrides = new Dictionary<string, int>();
        private Dictionary<string, string> _iapSKUOverrides = new Dictionary<string, string>();

        /// <summary>
        /// Keys: "booster.&lt;Id&gt;", "upgrade.&lt;Upgrade&gt;.&lt;level&gt;", "hat.&lt;Id&gt;".
        /// </summary>
        public bool TryGetPriceOverride(string pKey, out int pPrice)
        {
            return _priceOverrides.TryGetValue(pKey, out pPrice);
        }

        public bool TryGetCoinIAPValueOverride(string pStoreId, out int pCoins)
        {
            return _coinIAPValueOverrides.TryGetValue(pStoreId, out pCoins);
        }

        public bool TryGetIAPSKUOOverride(string pStoreId, out string pSKU)
        {
            return _iapSKUOverrides.TryGetValue(pStoreId, out pSKU);
        }

        private void FetchSettings()
        {
            if (string.IsNullOrEmpty(SettingsURL))
                return;

            uFuga.Instance.HTTPRequest(SettingsURL, OnSettingsReceived);
        }

        private void OnSettingsReceived(WWW pWWW)
        {
            if (!string.IsNullOrEmpty(pWWW.error))
            {
                Debug.LogWarning("Live settings not fetched: " + pWWW.error);
                return;
            }

            JValue json;
            try
            {
                json = JValue.Decode(pWWW.text);
            }
            catch (FormatException e)
            {
                Debug.LogWarning("Live settings not readable: " + e.Message);
                return;
            }
            if (!json.IsObject)
                return;

            ApplySettings(json);
            if (SettingsUpdated != null)
                SettingsUpdated();
        }

        /// <summary>
        /// A value missing from the document keeps its current one.
        /// </summary>
        private void ApplySettings(JValue pJson)
        {
            if (pJson["Promos"].IsArray)
                Promos = pJson["Promos"];
            if (pJson["KickbackTimer"].IsNumber)
                KickbackTimer = pJson["KickbackTimer"];
            if (pJson["ShowBannersInBoosterScreen"].IsBoolean)
                ShowBannersInBoosterScreen = pJson["ShowBannersInBoosterScreen"];
            if (pJson["ShowFeaturedOfferInShop"].IsBoolean)
                ShowFeaturedOfferInShop = pJson["ShowFeaturedOfferInShop"];

            JValue starterPack = pJson["StarterPack"];
            if (starterPack.IsObject)
            {
                StarterPack.Coins = starterPack["Coins"];
                StarterPack.Items.Clear();
                if (starterPack["Items"].IsObject)
                {
                    foreach (var item in starterPack["Items"].KeyValuePairs)
                        StarterPack.Items[item.Key] = item.Value;
                }
            }
            if (pJson["FacebookConnectReward"].IsObject)
                FacebookConnectReward.Coins = pJson["FacebookConnectReward"]["Coins"];

            ReadOverrides(pJson["PriceOverrides"], _priceOverrides);
            ReadOverrides(pJson["CoinIAPValueOverrides"], _coinIAPValueOverrides);
            if (pJson["IAPSKUOverrides"].IsObject)
            {
                _iapSKUOverrides.Clear();
                foreach (var pair in pJson["IAPSKUOverrides"].KeyValuePairs)
                    _iapSKUOverrides[pair.Key] = pair.Value;
            }
        }

        private static void ReadOverrides(JValue pJson, Dictionary<string, int> pOverrides)
        {
            if (!pJson.IsObject)
                return;

            pOverrides.Clear();
            foreach (var pair in pJson.KeyValuePairs)
                pOverrides[pair.Key] = pair.Value;
        }
    }
}
