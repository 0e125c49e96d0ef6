using EVDAFEN;
using System;
using System.Collections.Generic;

/// <summary>
/// Clothes gathered from the branding clothing sets, with lookups used by the shop. A piece of
/// clothes is a body skin: wearing it sets the customization's SkinId to its Id.
/// </summary>
public class ClothesDatabase : ScriptableDatabase<ClothesDatabase>
{
    [Serializable]
    public class ClothesData
    {
        public string Id;
        public string IconId;
        public string NameStringId;
        public string DescriptionStringId;
        public int CoinCostValue;
        public int LevelLock;
        public bool Locked;
        public bool AvailableInShop;

        /// <summary>
        /// A live price override for "clothes.&lt;Id&gt;" takes precedence over the serialized cost.
        /// </summary>
        public int GetCoinCost()
        {
            int result;
            if (!LiveSettingsManager.Instance.TryGetPriceOverride("clothes." + this.Id, out result))
            {
                result = this.CoinCostValue;
            }
            return result;
        }
    }

    [UnityEngine.HideInInspector]
    public ClothesDatabase.ClothesData[] AvailableClothes;

    protected override void PostLoad()
    {
        List<ClothesDatabase.ClothesData> allClothes = new List<ClothesDatabase.ClothesData>();
        foreach (ClothesDataSet clothesSet in BrandingManifest<IcyTowerBranding>.Instance.ClothingSets)
        {
            allClothes.AddRange(clothesSet.Clothes);
        }
        this.AvailableClothes = allClothes.ToArray();
    }

    /// <summary>
    /// Counts clothes the profile can buy right now: unlocked, at or below the player's level, in
    /// the shop, not owned, and within the coin balance.
    /// </summary>
    public int GetAffordableItemsCount(PlayerProfile pProfile)
    {
        int affordableCount = 0;
        foreach (ClothesDatabase.ClothesData clothesData in this.AvailableClothes)
        {
            if (!clothesData.Locked && clothesData.LevelLock <= pProfile.PlayerLevel && clothesData.AvailableInShop
                && !pProfile.ClothingInventory.HasClothes(clothesData.Id) && pProfile.CoinBalance >= clothesData.GetCoinCost())
            {
                affordableCount++;
            }
        }
        return affordableCount;
    }
}
