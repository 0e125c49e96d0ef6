/*
 * Runs real-money purchases of coin packs and special unlocks and hands out what was bought. A
 * single, lazily created instance subscribes to the purchase manager's success and failure events.
 * A purchase call stores the caller's callback and starts the store purchase. The matching event
 * later grants the goods to the active profile, saves the profiles and invokes the stored callback
 * once. ShowBuyCoinsHint runs when the player lacks coins: it offers the smallest pack that covers
 * the shortfall, or falls back to a prompt that opens the coin tab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace EVDAFEN
{
	public class IAPManager
	{
	    /// <summary>
	    /// There is only one callback slot, so starting a second purchase before the first finishes
	    /// replaces the earlier callback and only the latest caller hears a result.
	    /// </summary>
	    private Action<bool> _pendingCallback;

	    private static IAPManager _instance;

	    public static IAPManager Instance
	    {
	        get
	        {
	            if (_instance == null)
	            {
	                _instance = new IAPManager();
	            }
	            return _instance;
	        }
	    }

	    /// <summary>
	    /// Because the subscriptions are made here, store events are handled only after Instance
	    /// has been read at least once.
	    /// </summary>
	    private IAPManager()
	    {
	        PurchaseManager.Instance.PurchaseSucceeded += OnPurchaseSuccess;
	        PurchaseManager.Instance.PurchaseFailed += OnPurchaseFailed;
	    }

	    /// <summary>
	    /// Returns true when a prompt was shown and false when nothing was shown. Example: a cost
	    /// of 1200 with a balance of 500 gives a shortfall of 700, and the pack offered is the
	    /// smallest one holding at least 700 coins.
	    /// </summary>
	    public bool ShowBuyCoinsHint(int pCoinCost, MenuStateCollection pMenu = null, TabbedContainer pTabbedContainer = null)
	    {
	        PurchaseProductData data = null;
	        int diff = pCoinCost - PlayerProfileRegistry.Instance.ActiveProfile.CoinBalance;
	        IAPDatabase.CoinPack bestCoinPack = IAPDatabase.Instance.GetBestCoinPack(diff);
	        if (bestCoinPack != null)
	        {
	            data = PurchaseManager.Instance.GetProductData(bestCoinPack.ActualExternalStoreId);
	        }

	        // The offer needs a matching pack, a network connection and store product data; if any
	        // of these is missing, the fallback prompt is used instead.
	        if (bestCoinPack != null
	            && Application.internetReachability != NetworkReachability.NotReachable
	            && data != null)
	        {
	            // There is a coin pack we can offer
	            LanguageManager lang = LanguageManager.Instance;

	            string text;
	            // Without a price from the store, the text leaves the cost out rather than showing
	            // an empty one.
	            if (string.IsNullOrEmpty(data.Price))
	            {
	                text = lang.GetText("ms_outofmoney_buycoins_body_nocost", diff, bestCoinPack.ActualCoinsCount);
	            }
	            else
	            {
	                text = lang.GetText("ms_outofmoney_buycoins_body", diff, bestCoinPack.ActualCoinsCount,
	                    ShopItemPanel.FormatRealCurrencyCost(data.Price, data.CurrencySymbol));
	            }

	            PopupManager.Instance.ShowMessageWithButtons(lang.GetText("ms_outofmoney_buycoins_header"), text, lang.GetText("ms_button_cancel"), lang.GetText("ms_button_buy"), delegate(int button)
	            {
	                // Button 1 is the second button, the buy button; cancel does nothing.
	                if (button == 1)
	                {
	                    PurchaseCoinPack(bestCoinPack, null);
	                }
	            });
	        }
	        else
	        {
	            // The fallback needs both the menu and the tab container; without them nothing is
	            // shown and false is returned.
	            if (pMenu != null && pTabbedContainer != null)
	            {
	                pMenu.ShowPopup("Message",
	                    MessagePopup.Parameters.MakeYesNo(LanguageManager.Instance.GetText("ms_outofmoney"),
	                        delegate(int pButton)
	                        {
	                            if (pButton == 1)
	                            {
	                                pTabbedContainer.SwitchToPage(MyStuffMenuState.CoinTabPageIndex);
	                            }
	                            return false;
	                        }));
	                return true;
	            }
	            return false;
	        }
	        return true;
	    }

	    public void PurchaseCoinPack(IAPDatabase.CoinPack pPack, System.Action<bool> pCallback)
	    {
	        Debug.Log("Purchasing " + pPack.ActualExternalStoreId);
	        // The callback is stored before Purchase so that a result event raised during that
	        // call still finds it.
	        _pendingCallback = pCallback;
	        PurchaseManager.Instance.Purchase(pPack.ActualExternalStoreId, 1);
	    }

	    public void PurchaseSpecialUnlock(IAPDatabase.SpecialUnlock pUnlock, System.Action<bool> pCallback)
	    {
	        Debug.Log("Purchasing " + pUnlock.ActualExternalStoreId);
	        _pendingCallback = pCallback;
	        PurchaseManager.Instance.Purchase(pUnlock.ActualExternalStoreId, 1);
	    }

	    /// <summary>
	    /// The coin count comes from ActualCoinsCount, so a live settings override changes the
	    /// amount granted as well as the amount shown. Profiles are saved straight after granting.
	    /// </summary>
	    private void DeliverCoinPack(IAPDatabase.CoinPack pPack)
	    {
	        PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
	        IcyTowerMetrics.LogRealmoneyPurchase(pPack.ExternalStoreID, pPack.ActualCoinsCount, pPack.Tier);
	        profile.OnPurchase(pPack.Tier);
	        profile.GiveBonusCoins(pPack.ActualCoinsCount);
	        PlayerProfileRegistry.Instance.SaveProfiles();
	    }

	    private void DeliverSpecialUnlock(IAPDatabase.SpecialUnlock pUnlock)
	    {
	        PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
	        // Unlocks are matched by reference against the database fields. A product that matches
	        // none of them is only logged, yet the profiles are still saved and the caller still
	        // receives success.
	        if (pUnlock == IAPDatabase.Instance.PermanentDoubleCoins)
	        {
	            profile.OnPurchase(pUnlock.Tier);
	            profile.OwnsPermanentDoubleCoinUnlock = true;
	            IcyTowerMetrics.LogRealmoneyPurchase(pUnlock.ExternalStoreID, 0, pUnlock.Tier);
	        }
	        else if (pUnlock == IAPDatabase.Instance.PermanentStartFloor)
	        {
	            profile.OnPurchase(pUnlock.Tier);
	            profile.OwnsPermanentHigherStartFloorUnlock = true;
	            IcyTowerMetrics.LogRealmoneyPurchase(pUnlock.ExternalStoreID, 0, pUnlock.Tier);
	        }
	        else if (pUnlock == IAPDatabase.Instance.HatAnd100k)
	        {
	            profile.OnPurchase(pUnlock.Tier);
	            profile.GiveBonusCoins(100000);
	            profile.ClothingInventory.GiveHat(pUnlock.HatId);
	            IcyTowerMetrics.LogRealmoneyPurchase(pUnlock.ExternalStoreID, 100000, pUnlock.Tier);
	        }
	        else if (pUnlock == IAPDatabase.Instance.StarterPack)
	        {
	            LiveSettingsManager.StarterPackSettings settings = LiveSettingsManager.Instance.StarterPack;
	            profile.GiveBonusCoins(settings.Coins);
	            // Items are granted only when the live settings list is non-empty; the coins are
	            // granted either way.
	            if (settings.Items != null && settings.Items.Count > 0)
	            {
	                profile.GiveItems(settings.Items);
	            }
	            profile.OwnsStarterPack = true;
	            IcyTowerMetrics.LogRealmoneyPurchase(pUnlock.ExternalStoreID, 0, pUnlock.Tier);
	        }
	        else
	        {
	            Debug.LogWarning("Don't know what to give the player for special unlock");
	        }

	        PlayerProfileRegistry.Instance.SaveProfiles();
	    }

	    /// <summary>
	    /// The slot is cleared before the call, so a callback that starts another purchase keeps
	    /// its new callback, and no callback fires twice.
	    /// </summary>
	    private void SendCallback(bool pSuccess)
		{
			if(_pendingCallback != null)
			{
				Action<bool> pendingCallback = _pendingCallback;
				_pendingCallback = null;
				pendingCallback(pSuccess);
			}
		}
		
		private void OnPurchaseSuccess(string pProductId, string pTransactionId)
		{
			// Coin packs are checked before special unlocks. A product id that matches neither
			// grants nothing and reports failure to the callback.
			foreach(IAPDatabase.CoinPack pack in IAPDatabase.Instance.CoinPacks)
			{
				if(pack.ActualExternalStoreId == pProductId) 
				{
					DeliverCoinPack(pack);
					SendCallback(true);
					return;
				}			
			}
			
			IAPDatabase.SpecialUnlock unlock = IAPDatabase.Instance.GetSpecialUnlock(pProductId);
			if(unlock != null) 
			{
				DeliverSpecialUnlock(unlock);
				SendCallback(true);
				return;
			}
			
			SendCallback(false);
		}
		
		private void OnPurchaseFailed(bool pWasCancelled, string pProductId, string pReason)
		{
			// Only real errors show the error popup; a cancel by the user is logged with a fixed
			// reason and shows nothing.
			if (!pWasCancelled)
			{
				PopupManager.Instance.ShowMessageWithButton("Error", "There was a problem contacting the store. We're sorry.", "OK");
				IcyTowerMetrics.LogEvent("iAPFailed", new Dictionary<string, string>() { {"product", pProductId}, {"reason", pReason} });
			}
			else
			{
				IcyTowerMetrics.LogEvent("iAPFailed", new Dictionary<string, string>() { {"product", pProductId}, {"reason", "user cancelled"} });
			}
			SendCallback(false);
		}
	}
}
