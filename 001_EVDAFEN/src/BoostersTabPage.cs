/*
 * Lists the shop's boosters as panels and sells them for coins. Rebuild makes one panel for each
 * booster in the shop, plus a second panel for its package deal when PackageDealCount is above
 * zero. Each panel carries its Offer in Extra, which later refreshes and the buy handler read
 * back. A purchase takes coins, adds the offer's Count to the active profile's booster inventory,
 * saves, and refreshes every panel, since both panels of a booster show the same owned count.
 */
using EVDAFEN;
using UnityEngine;

/// <summary>
/// The shop's booster tab: each booster sold in the shop, singly and as its package deal, bought
/// with coins into the profile's booster inventory.
/// </summary>
public class BoostersTabPage : TabPage
{
    public MyStuffFoldoutList InventoryList;

    /// <summary>
    /// What a panel sells: Count boosters, for the booster's coin cost or the package deal's.
    /// </summary>
    public class Offer
    {
        public BoosterMetadata Booster;
        public bool IsPackageDeal;

        /// <summary>
        /// One for a single offer; a package deal with a PackageDealCount of 5 gives 5 boosters for
        /// one click.
        /// </summary>
        public int Count
        {
            get { return IsPackageDeal ? Booster.PackageDealCount : 1; }
        }

        /// <summary>
        /// A package deal charges PackageDealCoinCost once for its whole Count, not Count times the
        /// single price; the single price comes from GetCoinCost.
        /// </summary>
        public int Price
        {
            get { return IsPackageDeal ? Booster.PackageDealCoinCost : Booster.GetCoinCost(); }
        }
    }

    protected void Start()
    {
        Rebuild();
    }

    protected void Rebuild()
    {
        LanguageManager language = LanguageManager.Instance;
        InventoryList.Clear();

        foreach (BoosterMetadata booster in ScriptableDatabase<BoosterDatabase>.Instance.Boosters)
        {
            if (!booster.AvailableInShop)
            {
                continue;
            }

            AddPanel(new Offer { Booster = booster }, language.GetText(booster.ReadableNameStringId), language.GetText(booster.DescriptionStringId));
            if (booster.PackageDealCount > 0)
            {
                AddPanel(new Offer { Booster = booster, IsPackageDeal = true }, language.GetText(booster.PackageDealReadableNameStringId), language.GetText(booster.PackageDealDescriptionStringId));
            }
        }
    }

    private void AddPanel(Offer pOffer, string pCaption, string pDescription)
    {
        ShopItemPanel panel = InventoryList.AddItem(pOffer.Booster.InventoryIconName, pCaption, string.Empty, pDescription);
        if (pOffer.IsPackageDeal)
        {
            // Both panels of a booster get the same icon name from AddItem, so the suffix tells
            // the package panel's object apart from the single one.
            panel.name += "_pack";
        }
        panel.Extra = pOffer;
        panel.ActionButtonText = LanguageManager.Instance.GetText("ms_button_buy");
        panel.ActionButtonClicked += OnBuyButtonClicked;
        RefreshPanel(panel);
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
            RefreshPanel((ShopItemPanel)panel);
        }
    }

    /// <summary>
    /// The sub-caption shows how many of the booster the player owns.
    /// </summary>
    protected void RefreshPanel(ShopItemPanel pPanel)
    {
        Offer offer = (Offer)pPanel.Extra;
        int owned = PlayerProfileRegistry.Instance.ActiveProfile.BoosterInventory.GetCount(offer.Booster.Id);
        pPanel.SubCaption = LanguageManager.Instance.GetText("ms_booster_owned", owned);
        pPanel.SetCoinCost(offer.Price);
        pPanel.IsEquipIconVisible = false;
        pPanel.IsActionButtonEnabled = true;
    }

    protected void OnBuyButtonClicked(ShopItemPanel pPanel)
    {
        Offer offer = (Offer)pPanel.Extra;
        PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
        int price = offer.Price;

        // With too few coins the coin-buying hint is tried first; the failure effects show only
        // when ShowBuyCoinsHint returns false.
        if (profile.CoinBalance >= price)
        {
            profile.TakeCoins(price);
            profile.BoosterInventory.GiveBoosters(offer.Booster.Id, offer.Count);
            // Saving right after the change stores the coins taken and the boosters given
            // together.
            PlayerProfileRegistry.Instance.SaveProfiles();
            ShowBuySuccessEffects(pPanel);
            RefreshAllPanels();
        }
        else if (!IAPManager.Instance.ShowBuyCoinsHint(price, Menu, TabbedContainer))
        {
            ShowBuyFailedEffects(pPanel);
        }
    }
}
