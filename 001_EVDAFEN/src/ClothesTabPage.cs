/*
 * Sells hats and clothes from their databases for coins and lets the player wear what is owned.
 * Each panel's Extra holds either a HatData or a ClothesData, and GetItem turns either one into
 * the same level lock, price, owned and worn values that RefreshPanel and the click handler share.
 * A click buys the item if needed and then wears it, saves the profile, reloads each body sprite
 * in the scene and refreshes every panel, so the panel of the item worn before goes back to Wear.
 */
using EVDAFEN;
using UnityEngine;

/// <summary>
/// The shop's clothes tab: hats and clothes, bought with coins into the profile's clothing
/// inventory and worn through its customization settings.
/// </summary>
public class ClothesTabPage : TabPage
{
    public MyStuffFoldoutList InventoryList;

    protected void Start()
    {
        Rebuild();
    }

    protected void Rebuild()
    {
        LanguageManager language = LanguageManager.Instance;
        InventoryList.Clear();

        // Hats come before clothes in the list; only items that are in the shop and not locked get
        // a panel.
        foreach (HatDatabase.HatData hat in ScriptableDatabase<HatDatabase>.Instance.AvailableHats)
        {
            if (hat.AvailableInShop && !hat.Locked)
            {
                ShopItemPanel panel = InventoryList.AddItem(hat.IconId, language.GetText(hat.NameStringId), string.Empty, language.GetText(hat.DescriptionStringId));
                panel.Extra = hat;
                panel.ActionButtonClicked += OnActionButtonClicked;
            }
        }

        foreach (ClothesDatabase.ClothesData clothes in ScriptableDatabase<ClothesDatabase>.Instance.AvailableClothes)
        {
            if (clothes.AvailableInShop && !clothes.Locked)
            {
                ShopItemPanel panel = InventoryList.AddItem(clothes.IconId, language.GetText(clothes.NameStringId), string.Empty, language.GetText(clothes.DescriptionStringId));
                panel.Extra = clothes;
                panel.ActionButtonClicked += OnActionButtonClicked;
            }
        }

        // Panels are added without their state, so one pass at the end sets every price and
        // button.
        RefreshAllPanels();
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
    /// Not owned: the price and Buy, locked below its level. Owned: Wear. Worn: the equipped
    /// icon and no button.
    /// </summary>
    protected void RefreshPanel(ShopItemPanel pPanel)
    {
        PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
        LanguageManager language = LanguageManager.Instance;
        int levelLock;
        int price;
        bool owned;
        bool worn;
        GetItem(pPanel, out levelLock, out price, out owned, out worn);

        // Lock and button state are reset first because the same panel moves between worn, owned
        // and buyable.
        pPanel.IsLockVisible = false;
        pPanel.IsActionButtonEnabled = true;
        pPanel.IsEquipIconVisible = worn;
        if (worn)
        {
            pPanel.HideCost();
            pPanel.HideActionButton();
        }
        else if (owned)
        {
            pPanel.HideCost();
            pPanel.ActionButtonText = language.GetText("ms_button_wear");
        }
        else
        {
            pPanel.SetCoinCost(price);
            pPanel.ActionButtonText = language.GetText("ms_button_buy");
            // The level lock applies only while the item is not owned: an owned item above the
            // player's level still shows Wear.
            if (levelLock > profile.PlayerLevel)
            {
                pPanel.LockDescription = language.GetText("ms_unlocked_at_level", levelLock);
                pPanel.IsLockVisible = true;
                pPanel.IsActionButtonEnabled = false;
            }
        }
    }

    private void GetItem(ShopItemPanel pPanel, out int pLevelLock, out int pPrice, out bool pOwned, out bool pWorn)
    {
        PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
        PlayerCustomizationSettings settings = profile.GetCustomizationSettings();
        // Any Extra that is not a HatData is cast to ClothesData, so a panel must hold one of the
        // two.
        HatDatabase.HatData hat = pPanel.Extra as HatDatabase.HatData;
        if (hat != null)
        {
            pLevelLock = hat.LevelLock;
            pPrice = hat.GetCoinCost();
            pOwned = profile.ClothingInventory.HasHat(hat.Id);
            pWorn = settings.HatId == hat.Id;
        }
        else
        {
            ClothesDatabase.ClothesData clothes = (ClothesDatabase.ClothesData)pPanel.Extra;
            pLevelLock = clothes.LevelLock;
            pPrice = clothes.GetCoinCost();
            pOwned = profile.ClothingInventory.HasClothes(clothes.Id);
            pWorn = settings.SkinId == clothes.Id;
        }
    }

    protected void OnActionButtonClicked(ShopItemPanel pPanel)
    {
        PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
        int levelLock;
        int price;
        bool owned;
        bool worn;
        GetItem(pPanel, out levelLock, out price, out owned, out worn);

        // && binds tighter than ||, so the click fails if the item is worn, or if it is not owned
        // and its lock is above the player's level; for example, a lock of 10 at level 5 fails
        // unless the item is already owned.
        if (worn || levelLock > profile.PlayerLevel && !owned)
        {
            ShowBuyFailedEffects(pPanel);
            return;
        }

        if (!owned)
        {
            if (profile.CoinBalance < price)
            {
                // Too few coins ends the click without buying or wearing; the failure effects show
                // only if no coin hint is shown.
                if (!IAPManager.Instance.ShowBuyCoinsHint(price, Menu, TabbedContainer))
                {
                    ShowBuyFailedEffects(pPanel);
                }
                return;
            }

            profile.TakeCoins(price);
            if (pPanel.Extra is HatDatabase.HatData)
            {
                profile.ClothingInventory.GiveHat(((HatDatabase.HatData)pPanel.Extra).Id);
            }
            else
            {
                profile.ClothingInventory.GiveClothes(((ClothesDatabase.ClothesData)pPanel.Extra).Id);
            }
            ShowBuySuccessEffects(pPanel);
        }

        // A bought item is worn at once.
        PlayerCustomizationSettings settings = profile.GetCustomizationSettings();
        // A Wear click on an owned item skips the purchase above and also lands here.
        if (pPanel.Extra is HatDatabase.HatData)
        {
            settings.HatId = ((HatDatabase.HatData)pPanel.Extra).Id;
        }
        else
        {
            settings.SkinId = ((ClothesDatabase.ClothesData)pPanel.Extra).Id;
        }
        // This one save covers both the purchase and the new setting; nothing is saved before this
        // point.
        PlayerProfileRegistry.Instance.SaveProfiles();

        // Every body sprite in the scene reloads its settings so the character shows the new item
        // at once.
        foreach (PlayerBodySprite body in Object.FindObjectsOfType(typeof(PlayerBodySprite)))
        {
            body.LoadSettingsFromProfile();
        }

        RefreshAllPanels();
    }
}
