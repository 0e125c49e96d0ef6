/*
 * Builds and refreshes the shop page listing powerup upgrades plus one permanent-start-floor
 * purchase. Rebuild clears the list, adds an info panel, then adds panels in SortOrder, skipping
 * powerups hidden above the player's level. The list is rebuilt when the player level has changed
 * since the last build. Panels are refreshed when the page is shown and after each purchase, which
 * updates cost, text, lock and hint state from the upgrade inventory. Buying spends coins, raises
 * the level by one and saves profiles; a first unlock also shows a popup.
 */
using EVDAFEN;
using System;
using System.Linq;
using UnityEngine;

public class PowerupsTabPage : TabPage
{
    public MyStuffMenuState MyStuffMenuState;
    public MyStuffFoldoutList InventoryList;
    public LoadingOverlayBehaviour LoadingOverlay;

    /// <summary>
    /// Player level at the last Rebuild; RefreshAllPanels rebuilds when the current level differs.
    /// </summary>
    protected int lastBuildLevel = -1;

    protected void Start()
    {
        Rebuild();
    }

    protected void Rebuild()
    {
        lastBuildLevel = PlayerProfileRegistry.Instance.ActiveProfile.PlayerLevel;

        InventoryList.Clear();

        InventoryList.AddLocalizedInformationPanel("ms_info_powerups", "ms_info_powerups_hdr");

        var sortedPowerups = ScriptableDatabase<PowerupDatabase>.Instance.Powerups.Sorted((a, b) => a.SortOrder.CompareTo(b.SortOrder));

        foreach (PowerupDatabase.PowerupData powerupData in sortedPowerups)
        {
            AddPanel(powerupData);
        }

        // The IAP panel appears only once the player level reaches that item's HideUntilLevel.
        if (PlayerProfileRegistry.Instance.ActiveProfile.PlayerLevel >= ScriptableDatabase<IAPDatabase>.Instance.PermanentStartFloor.HideUntilLevel)
        {
            ShopItemPanel iapPanel = InventoryList.AddIAPItem(ScriptableDatabase<IAPDatabase>.Instance.PermanentStartFloor,
                                                                  "ms_button_buy",
                                                                  OnBuyPermanentStartFloor);

            RefreshPanel(iapPanel);

        }
    }

    protected void OnBuyPermanentStartFloor(ShopItemPanel pPanel)
    {
        LoadingOverlay.Show("ms_contacting_appstore");

        IAPManager.Instance.PurchaseSpecialUnlock(ScriptableDatabase<IAPDatabase>.Instance.PermanentStartFloor,
            delegate(bool pSuccess)
        {
            LoadingOverlay.Hide();
            RefreshAllPanels();
        });
    }

    protected void AddPanel(PowerupDatabase.PowerupData pData)
    {
        // For example, HideUntilLevel 5 skips the panel at level 4 and shows it at level 5.
        if (pData.HideUntilLevel > PlayerProfileRegistry.Instance.ActiveProfile.PlayerLevel)
        {
            return;
        }

        LanguageManager l = LanguageManager.Instance;

        // Subheader entries reuse the max-level description and name ids as the info panel's text
        // and header.
        if (pData.UpgradeId == Upgrades.SubHeader)
        {
            InventoryList.AddLocalizedInformationPanel(pData.MaxLevelDescriptionStringId, pData.NameStringId);
        }
        else
        {
            ShopItemPanel p = InventoryList.AddLevelItem(pData.IconId, l.GetText(pData.NameStringId), string.Empty);
            p.MaxLevel = pData.UpgradeLevels.Length;
            p.ActionButtonClicked += OnBuyButtonClicked;
            // Extra carries the powerup data to RefreshPanel and OnBuyButtonClicked. Panels
            // without it, such as the IAP panel, skip the powerup logic.
            p.Extra = pData;
            RefreshPanel(p);
        }
    }

    public override void OnSwitchedFrom()
    {
        base.OnSwitchedFrom();
        foreach (FoldoutListPanel panel in InventoryList.Panels)
        {
            panel.OnHide();
        }
    }

    public override void OnSwitchedTo()
    {
        base.OnSwitchedTo();
        foreach (FoldoutListPanel panel in InventoryList.Panels)
        {
            panel.OnShow();
        }

        RefreshAllPanels();
    }

    protected void RefreshAllPanels()
    {
        if (lastBuildLevel != PlayerProfileRegistry.Instance.ActiveProfile.PlayerLevel)
        {
            // Rebuild replaces the panels, and the loop below then refreshes the new ones.
            Rebuild();
        }

        foreach (FoldoutListPanel panel in InventoryList.Panels)
        {
            if (panel is ShopItemPanel)
            {
                RefreshPanel((ShopItemPanel) panel);
            }
        }
    }

    protected void RefreshPanel(ShopItemPanel pPanel)
    {
        // When this is 0, any powerup that is already at level 1 or more and is not a tower
        // upgrade shows as locked. Level-0 items can still be unlocked.
        int baseLevel = PlayerProfileRegistry.Instance.ActiveProfile.UpgradeInventory.LowestCommonUpgradeLevel;

        pPanel.IsEquipIconVisible = false;
        pPanel.IsLockVisible = false;

        bool showHint = MyStuffMenuState.ActiveParameters != null && MyStuffMenuState.ActiveParameters.ShowPowerupHintHands;

        PowerupDatabase.PowerupData powerup = pPanel.Extra as PowerupDatabase.PowerupData;
        if (powerup != null)
        {
            LanguageManager l = EVDAFEN.LanguageManager.Instance;
            UpgradeInventory inventory = PlayerProfileRegistry.Instance.ActiveProfile.UpgradeInventory;

            int level = inventory.GetLevel(powerup.UpgradeId);
            pPanel.Level = level;

            if (level == 0)
            {
                pPanel.ActionButtonText = EVDAFEN.LanguageManager.Instance.GetText("ms_button_unlock");
            }
            else
            {
                pPanel.ActionButtonText = EVDAFEN.LanguageManager.Instance.GetText("ms_button_upgrade");
            }

            // level indexes UpgradeLevels for the next step. A level equal to the array length
            // means fully upgraded, so cost and button are hidden; for example, 3 levels and level
            // 3 reaches the else branch.
            if (level < powerup.UpgradeLevels.Length)
            {
                pPanel.SetCoinCost(powerup.GetCoinCostForLevel(level));

                if (baseLevel == 0 && level > 0 && !powerup.isTowerUpgrade)
                {
                    pPanel.LockDescription = l.GetText("ms_upgrademorefirst");

                    pPanel.IsActionButtonEnabled = false;
                    pPanel.IsLockVisible = true;
                    pPanel.IsPointingIndicatorEnabled = false;
                }
                else
                {
                    pPanel.Description = l.GetText(powerup.UpgradeLevels[level].DescriptionStringId);

                    pPanel.IsActionButtonEnabled = true;
                    pPanel.IsLockVisible = false;
                    // The hint shows only when Parameters ask for it, the item is still at level 0
                    // and the balance covers the first level's cost.
                    pPanel.IsPointingIndicatorEnabled = showHint && (level == 0 && PlayerProfileRegistry.Instance.ActiveProfile.CoinBalance >= powerup.GetCoinCostForLevel(0));
                }
            }
            else
            {
                pPanel.HideCost();
                pPanel.HideActionButton();
                pPanel.Description = l.GetText(powerup.MaxLevelDescriptionStringId);
                pPanel.IsPointingIndicatorEnabled = false;
            }
        }

        // IAP panels are refreshed by their own method rather than the powerup logic.
        if (pPanel.IsIAP)
        {
            Debug.Log("Refreshing IAP panel in powerups tab");
            pPanel.RefreshIAPPanel();
        }
    }

    protected void OnBuyButtonClicked(ShopItemPanel pPanel)
    {
        PowerupDatabase.PowerupData powerup = pPanel.Extra as PowerupDatabase.PowerupData;
        if (powerup != null)
        {
            PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;
            UpgradeInventory inventory = profile.UpgradeInventory;
            int level = inventory.GetLevel(powerup.UpgradeId);
            int price = powerup.GetCoinCostForLevel(level);

            int baseLevel = PlayerProfileRegistry.Instance.ActiveProfile.UpgradeInventory.LowestCommonUpgradeLevel;

            // Repeats RefreshPanel's lock test, so a locked item is refused here as well.
            if (baseLevel == 0 && level > 0 && !powerup.isTowerUpgrade)
            {
                ShowBuyFailedEffects(pPanel);
            }
            else
            {
                if (profile.CoinBalance >= price)
                {
                    profile.TakeCoins(price);
                    // Min caps the new level at UpgradeLevels.Length, the fully upgraded value.
                    inventory.SetLevel(powerup.UpgradeId, Mathf.Min((level + 1), powerup.UpgradeLevels.Length));
                    // Coins and level are saved before the effects, logging and refresh run.
                    PlayerProfileRegistry.Instance.SaveProfiles();

                    ShowBuySuccessEffects(pPanel);

                    IcyTowerMetrics.LogPowerupPurchase(powerup.UpgradeId, level, price);

                    RefreshAllPanels();

                    // level still holds the pre-purchase value, so this popup appears only on the
                    // first unlock. Its text id is built from the upgrade id.
                    if (level == 0)
                    {
                        MessagePopup.Parameters p = MessagePopup.Parameters.MakeMessage(LanguageManager.Instance.GetText("ms_justactivatedpowerup_" + powerup.UpgradeId), null, null);
                        p.IconName = powerup.IconId;
                        p.IconCollection = pPanel.IconObject.collection;
                        Menu.ShowPopup("Message", p);

                        pPanel.Close();
                    }
                }
                else
                {
                    // When coins are short, failure effects play only if ShowBuyCoinsHint returns
                    // false.
                    if (!IAPManager.Instance.ShowBuyCoinsHint(price, Menu, TabbedContainer))
                    {
                        ShowBuyFailedEffects(pPanel);
                    }
                }
            }
        }
    }
}
