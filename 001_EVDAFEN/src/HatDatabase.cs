/*
 * Collects every hat from the branding manifest's hat sets into AvailableHats when loaded, then
 * answers id lookups and shop counts over that list. PostLoad must have run before the other
 * members, since they all read AvailableHats.
 */
using EVDAFEN;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HatDatabase : ScriptableDatabase<HatDatabase>
{
    [Serializable]
    public class HatData
    {
        public string Id;
        public string IconId;
        public string NameStringId;
        public string DescriptionStringId;
        public tk2dSpriteCollectionData SpriteCollection;
        public int CoinCostValue;
        public int LevelLock;
        public bool Locked;
        public bool AvailableInShop;
        public float RotationOffset;
        public string OtherProductReference;
        /// <summary>
        /// Uses a live price override keyed "hat." + Id when one exists, so Id "x" looks up
        /// "hat.x", and falls back to CoinCostValue otherwise.
        /// </summary>
        public int GetCoinCost()
        {
            int result;
            if (!LiveSettingsManager.Instance.TryGetPriceOverride("hat." + this.Id, out result))
            {
                result = this.CoinCostValue;
            }
            return result;
        }
    }

    [HideInInspector]
    public HatDatabase.HatData[] AvailableHats;

    public HatDatabase.HatData DefaultHat
    {
        get
        {
            // Looked up on every access, so it is null when the manifest's default id matches no
            // hat.
            return this.FindHat(BrandingManifest<IcyTowerBranding>.Instance.DefaultHatId);
        }
    }

    protected override void PostLoad()
    {
        // Sets are appended in manifest order and duplicates are kept, so FindHat returns the
        // first hat with a given Id.
        List<HatDatabase.HatData> hats = new List<HatDatabase.HatData>();
        HatDataSet[] hatSets = BrandingManifest<IcyTowerBranding>.Instance.HatSets;
        for (int i = 0; i < hatSets.Length; i++)
        {
            hats.AddRange(hatSets[i].Hats);
        }
        this.AvailableHats = hats.ToArray();
    }

    public HatDatabase.HatData FindHat(string pId)
    {
        HatDatabase.HatData[] availableHats = this.AvailableHats;
        for (int i = 0; i < availableHats.Length; i++)
        {
            HatDatabase.HatData hatData = availableHats[i];
            if (hatData.Id == pId)
            {
                return hatData;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts hats that are unlocked, within the player's level, sold in the shop, not yet owned
    /// and no more expensive than the coin balance, using GetCoinCost so price overrides apply.
    /// </summary>
    public int GetAffordableItemsCount(PlayerProfile pProfile)
    {
        int count = 0;
        HatDatabase.HatData[] availableHats = this.AvailableHats;
        for (int i = 0; i < availableHats.Length; i++)
        {
            HatDatabase.HatData hatData = availableHats[i];
            if (!hatData.Locked && hatData.LevelLock <= pProfile.PlayerLevel && hatData.AvailableInShop)
            {
                if (!pProfile.ClothingInventory.HasHat(hatData.Id))
                {
                    if (pProfile.CoinBalance >= hatData.GetCoinCost())
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Counts shop hats that are not locked, ignoring level, ownership and price.
    /// </summary>
    public int GetTotalPurchasableCount()
    {
        int count = 0;
        for (int i = 0; i < this.AvailableHats.Length; i++)
        {
            if (this.AvailableHats[i].AvailableInShop && !this.AvailableHats[i].Locked)
            {
                count++;
            }
        }
        return count;
    }
}
