/*
 * Fills the coin tab with coin packs, special unlocks and, when the profile allows free offers,
 * the offer wall entry, and rebuilds them whenever the live settings change. Pack and unlock
 * purchases go through IAPManager, with a loading overlay shown until its callback. That callback
 * hides the overlay, shows the success or failure effects and refreshes the panels. The free coins
 * panel is remembered so FocusFreeCoins can open it and point at it.
 */
using EVDAFEN;
using UnityEngine;

/// <summary>
/// The shop's coin tab: the coin packs, the special unlocks for real money, and the offer wall's
/// free coins.
/// </summary>
public class CoinsTabPage : TabPage
{
    public MyStuffFoldoutList InventoryList;
    public LoadingOverlayBehaviour LoadingOverlay;

    /// <summary>
    /// Null when free offers are off; reset on every rebuild.
    /// </summary>
    private ShopItemPanel _freeCoinsPanel;

    protected void Start()
    {
        // The coin packs' values come with the live settings, which may arrive after this.
        LiveSettingsManager.Instance.SettingsUpdated += Rebuild;
        Rebuild();
    }

    protected void Rebuild()
    {
        IAPDatabase database = ScriptableDatabase<IAPDatabase>.Instance;
        PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
        LanguageManager language = LanguageManager.Instance;

        InventoryList.Clear();

        foreach (IAPDatabase.CoinPack pack in database.GetSortedCoinPacks())
        {
            ShopItemPanel panel = InventoryList.AddItem(pack.IconId, language.GetText(pack.NameStringId), TextUtility.FormatInteger(pack.ActualCoinsCount), language.GetText(pack.DescriptionStringId));
            panel.Extra = pack;
            panel.ActionButtonText = language.GetText("ms_button_buy");
            panel.ActionButtonClicked += OnBuyCoinPack;
        }

        // The start floor unlock is sold in the powerups tab.
        foreach (IAPDatabase.SpecialUnlock unlock in new IAPDatabase.SpecialUnlock[] { database.PermanentDoubleCoins, database.StarterPack, database.HatAnd100k })
        {
            // An unlock shows from its HideUntilLevel on: with a HideUntilLevel of 3 it shows at
            // level 3 but not at level 2. The starter pack disappears once owned.
            if (profile.PlayerLevel >= unlock.HideUntilLevel && !(unlock == database.StarterPack && profile.OwnsStarterPack))
            {
                InventoryList.AddIAPItem(unlock, "ms_button_buy", OnBuySpecialUnlock);
            }
        }

        _freeCoinsPanel = null;
        if (profile.IsFreeOffersEnabled)
        {
            _freeCoinsPanel = InventoryList.AddIAPItem(database.OfferWall, "ms_button_freecoins", OnFreeCoins);
        }

        RefreshAllPanels();
    }

    public void FocusFreeCoins()
    {
        // Does nothing when there is no free coins panel.
        if (_freeCoinsPanel != null)
        {
            _freeCoinsPanel.Open();
            _freeCoinsPanel.IsPointingIndicatorEnabled = true;
        }
    }

    public override void OnSwitchedTo()
    {
        base.OnSwitchedTo();
        SetPanelsShown(InventoryList, true);
        RefreshAllPanels();
    }

    public override void OnSwitchedFrom()
    {
        base.OnSwitchedFrom();
        SetPanelsShown(InventoryList, false);
    }

    protected void RefreshAllPanels()
    {
        foreach (FoldoutListPanel panel in InventoryList.Panels)
        {
            ShopItemPanel itemPanel = panel as ShopItemPanel;
            // The free coins panel is left as built, and panels that are not ShopItemPanels are
            // skipped.
            if (itemPanel != null && itemPanel != _freeCoinsPanel)
            {
                itemPanel.RefreshIAPPanel();
            }
        }
    }

    protected void OnBuyCoinPack(ShopItemPanel pPanel)
    {
        LoadingOverlay.Show("ms_contacting_appstore");
        // The callback closes over pPanel so the result lands on the panel that was clicked.
        IAPManager.Instance.PurchaseCoinPack((IAPDatabase.CoinPack)pPanel.Extra, delegate(bool pSuccess)
        {
            OnPurchaseFinished(pPanel, pSuccess);
        });
    }

    protected void OnBuySpecialUnlock(ShopItemPanel pPanel)
    {
        LoadingOverlay.Show("ms_contacting_appstore");
        IAPManager.Instance.PurchaseSpecialUnlock((IAPDatabase.SpecialUnlock)pPanel.Extra, delegate(bool pSuccess)
        {
            OnPurchaseFinished(pPanel, pSuccess);
        });
    }

    protected void OnPurchaseFinished(ShopItemPanel pPanel, bool pSuccess)
    {
        // The overlay is hidden on either outcome, so a failed purchase does not leave it up.
        LoadingOverlay.Hide();
        if (pSuccess)
        {
            ShowBuySuccessEffects(pPanel);
        }
        else
        {
            ShowBuyFailedEffects(pPanel);
        }
        RefreshAllPanels();
    }

    protected void OnFreeCoins(ShopItemPanel pPanel)
    {
        // Clicking turns off the indicator that FocusFreeCoins switched on.
        pPanel.IsPointingIndicatorEnabled = false;
        OfferWallManager.Instance.ShowOfferWall();
    }
}
