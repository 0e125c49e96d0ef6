/*
 * Collects every powerup definition from the branding manifest once the database loads, prices
 * each upgrade level, and counts how many next levels a player can afford. Costs come from a live
 * price override when one exists, and from the authored level table otherwise. UpgradeInventory
 * holds one player's upgrade levels, keyed by the name of the class mapped to each Upgrades value,
 * and writes them to and reads them from JSON. The latest pickup upgrade time and type live in
 * static fields, so all inventories share them. LowestCommonUpgradeLevel reads
 * PowerupDatabase.Instance.Powerups, so PostLoad must have run before it is used.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Defines a database for powerups.</summary>
public class PowerupDatabase : EVDAFEN.ScriptableDatabase<PowerupDatabase> 
{
    /// <summary>
    /// One purchasable step of a powerup. Its index in UpgradeLevels is the level it sells.
    /// </summary>
    [System.Serializable]
    public class UpgradeLevel
    {
        public int CoinCost;

        public string DescriptionStringId;
    }

    [System.Serializable]
    public class PowerupData
    {
        public EVDAFEN.Upgrades    UpgradeId;
        public int             SortOrder;
        public string          IconId;
        public string          NameStringId;
        public string          MaxLevelDescriptionStringId; // there's no description when you're not showing it off
        public UpgradeLevel [] UpgradeLevels;
        public bool isTowerUpgrade = false;
        public int HideUntilLevel = 0;

        /// <summary>
        /// Returns int.MaxValue for a level outside the table, so a coin balance can never cover
        /// it. Otherwise it asks the live settings for an override keyed by enum name and level,
        /// for example "upgrade.Magnet.2" for Magnet level 2. A found override wins even when it is
        /// zero.
        /// </summary>
        public int GetCoinCostForLevel(int pLevel)
        {
            if (pLevel < 0 || pLevel >= UpgradeLevels.Length)
                return int.MaxValue;

            string levelString = string.Format("upgrade.{0}.{1}", UpgradeId, pLevel);
            int priceOverride = 0;
            if (EVDAFEN.LiveSettingsManager.Instance.TryGetPriceOverride(levelString, out priceOverride))
            {
                return priceOverride;
            }
            else
            {
                return UpgradeLevels[pLevel].CoinCost;
            }
        }

    }

    /// <summary>
    /// Stays null until PostLoad has filled it.
    /// </summary>
    public PowerupData[] Powerups { get; private set; }

    /// <summary>
    /// Joins the powerups of every manifest set in manifest order. Duplicates across sets are kept,
    /// and each copy is counted separately by GetAffordableItemsCount.
    /// </summary>
    protected override void PostLoad()
    {
        List<PowerupData> powerups = new List<PowerupData>();
        foreach (var powerupSet in EVDAFEN.BrandingManifest<IcyTowerBranding>.Instance.PowerupData)
        {
            powerups.AddRange(powerupSet.Powerups);
        }

        this.Powerups = powerups.ToArray();
    }

    /// <summary>
    /// Counts the powerups whose current level still has a next step and whose cost is at most
    /// pProfile's coin balance. The lowest common level is taken from the active profile's
    /// inventory, while levels and balance come from pProfile.
    /// </summary>
    public int GetAffordableItemsCount(EVDAFEN.PlayerProfile pProfile)
    {
        int result = 0;

        var upgradeInventory = EVDAFEN.PlayerProfileRegistry.Instance.ActiveProfile.UpgradeInventory;
        int lowestLevel = upgradeInventory.LowestCommonUpgradeLevel;

        foreach (var powerup in Powerups)
        {
            // hidden powerups are hidden :)
            if (powerup.HideUntilLevel > pProfile.PlayerLevel)
                continue;

            // the sub-header has infinite levels and has no cost.
            if (powerup.UpgradeId == EVDAFEN.Upgrades.SubHeader)
                continue;

            // An upgrade that was never set reads as level 0.
            int level = pProfile.UpgradeInventory.GetLevel(powerup.UpgradeId);

            // Skip non-tower upgrades at level 1 while the lowest common level is 0
            if (powerup.isTowerUpgrade == false && lowestLevel == 0 && level == 1)
                continue;

            // Only levels below UpgradeLevels.Length count, as the shop sells them. With 5 entries,
            // levels 0 to 4 are considered and level 5 is maxed.
            if (level < powerup.UpgradeLevels.Length && pProfile.CoinBalance >= powerup.GetCoinCostForLevel(level))
            {
                ++result;
            }
        }
        return result;
    }

} // PowerupDatabase

namespace EVDAFEN
{
    /// <summary>Inventory for upgrades.</summary>
    public class UpgradeInventory
    {
        public readonly int LevelCount = 5;

        /// <summary>
        /// Keys are class type names from GetID, so two enum values mapped to the same class share
        /// one entry.
        /// </summary>
        protected Dictionary<string, int> _upgrades = new Dictionary<string, int>();
        private static System.DateTime _latestUpgradeTime;
        private static Upgrades _latestUpgradeType;

        /// <summary>
        /// SubHeader and Generic both map to GenericUpgradeData, so setting either one changes the
        /// same stored level.
        /// </summary>
        private static Dictionary<Upgrades, System.Type> _upgradeToClass;

        static UpgradeInventory()
        {
            _upgradeToClass = new Dictionary<Upgrades, System.Type>();
            _upgradeToClass.Add(Upgrades.Generic, typeof(GenericUpgradeData));
            _upgradeToClass.Add(Upgrades.CoinValue, typeof(CoinValueUpgradeData));
            _upgradeToClass.Add(Upgrades.Cartwheel, typeof(CartwheelUpgradeData));
            _upgradeToClass.Add(Upgrades.Magnet, typeof(MagnetUpgradeData));
            _upgradeToClass.Add(Upgrades.Umbrella, typeof(UmbrellaUpgradeData));
            _upgradeToClass.Add(Upgrades.WallWalking, typeof(WallWalkingUpgradeData));
            _upgradeToClass.Add(Upgrades.BigCoin, typeof(BigCoinUpgradeData));
            _upgradeToClass.Add(Upgrades.SubHeader, typeof(GenericUpgradeData));
            _upgradeToClass.Add(Upgrades.SlowerCollapse, typeof(SlowerCollapseUpgradeData));
            _upgradeToClass.Add(Upgrades.IncreasedStartFloor, typeof(IncreasedStartFloorUpgradeData));
        }

        /// <summary>
        /// Only these five upgrades update the shared latest-upgrade time and type when their level
        /// is set.
        /// </summary>
        public static bool IsUpgradablePickup(Upgrades pUpgrade)
        {
            return
                pUpgrade == Upgrades.BigCoin ||
                pUpgrade == Upgrades.Umbrella ||
                pUpgrade == Upgrades.Magnet ||
                pUpgrade == Upgrades.Cartwheel ||
                pUpgrade == Upgrades.WallWalking;
        }

        public System.DateTime LatestUpgradeTime
        {
            get { return _latestUpgradeTime; }
            set { _latestUpgradeTime = value; }
        }

        public Upgrades LatestUpgradeType
        {
            get { return _latestUpgradeType; }
            set { _latestUpgradeType = value; }
        }

        /// <summary>
        /// Every unmapped enum value collapses onto the same string.Empty key.
        /// </summary>
        private static string GetID(Upgrades pUpgrade)
        {
            if (!_upgradeToClass.ContainsKey(pUpgrade))
                return string.Empty;

            return _upgradeToClass[pUpgrade].ToString();
        }

        /// <summary>
        /// Returns the first enum value, in Enum.GetValues order, whose mapped class is T, and
        /// Generic when none matches. For GenericUpgradeData this is whichever of Generic and
        /// SubHeader comes first. Every enum value checked before a match must be in the map,
        /// because the indexer throws on a missing key.
        /// </summary>
        private static Upgrades GetUpgradeFromClass<T>()
        {
            foreach (Upgrades up in System.Enum.GetValues(typeof(Upgrades)))
            {
                if (_upgradeToClass[up] == typeof(T))
                {
                    return up;
                }
            }
            return Upgrades.Generic;
        }

        /// <summary>
        /// Walks every enum value, SubHeader and Generic included, so a nonzero level on either of
        /// them also makes this true.
        /// </summary>
        public bool HasUpgradedAnyPowerup
        {
            get
            {
                foreach (Upgrades upgrade in System.Enum.GetValues(typeof(Upgrades)))
                {
                    if (GetLevel(upgrade) > 0)
                        return true;
                }
                return false;
            }
        }

        private static string GetID<T>() where T : class
        {
            return typeof(T).ToString();
        }

        /// <summary>
        /// Goes through SetLevel, so resetting the five pickup upgrades also stamps the
        /// latest-upgrade time with the current time.
        /// </summary>
        public void ResetAll()
        {
            foreach (Upgrades upgrade in System.Enum.GetValues(typeof(Upgrades)))
            {
                SetLevel(upgrade, 0);
            }
        }

        public int GetLevel(string id)
        {
            var result = 0;

            if (_upgrades.ContainsKey(id))
            {
                result = _upgrades[id];
            }

            return result;
        }

        public int GetLevel<T>() where T : class
        {
            return GetLevel(GetID<T>());
        }

        public int GetLevel(Upgrades pUpgrade)
        {
            return GetLevel(GetID(pUpgrade));
        }

        public void SetLevel<T>(int pLevel) where T : class
        {
            SetLevel_Internal(GetUpgradeFromClass<T>(), pLevel);
        }

        public void SetLevel(Upgrades pUpgrade, int pLevel)
        {
            SetLevel_Internal(pUpgrade, pLevel);
        }

        /// <summary>
        /// Stores the level without any range check. DateTime.Now is local time.
        /// </summary>
        private void SetLevel_Internal(Upgrades pUpgrade, int pLevel)
        {
            _upgrades[GetID(pUpgrade)] = pLevel;

            if (IsUpgradablePickup(pUpgrade))
            {
                _latestUpgradeTime = System.DateTime.Now;
                _latestUpgradeType = pUpgrade;
            }
        }

        /// <summary>
        /// Only non-tower powerups count. Levels 2, 0 and 3 give 0. With no non-tower powerups the
        /// starting value 99 is returned.
        /// </summary>
        public int LowestCommonUpgradeLevel
        {
            get
            {
                int lowestLevel = 99;
                foreach (var powerup in PowerupDatabase.Instance.Powerups)
                {
                    if (powerup.isTowerUpgrade)
                        continue;

                    lowestLevel = Mathf.Min(lowestLevel, GetLevel(powerup.UpgradeId));
                }
                return lowestLevel;
            }
        }

        /// <summary>
        /// latestUpgradeTime is written as the current time, not the stored value. Deserialize
        /// never reads it back.
        /// </summary>
        public JSON.JValue Serialize()
        {
            JSON.JValue ret = JSON.JValue.EmptyObject;

            JSON.JValue upgrades = JSON.JValue.EmptyObject;
            foreach (KeyValuePair<string, int> pair in _upgrades)
            {
                upgrades[pair.Key] = pair.Value;
            }

            ret.Add("upgrades", upgrades);
            ret["latestUpgradeTime"] = (float)System.DateTime.Now.ToUnixTime();
            ret["latestUpgradeType"] = (int)LatestUpgradeType;

            return ret;
        }

        /// <summary>
        /// Clears everything first. A null JSON value therefore leaves an empty inventory, with
        /// time MinValue and type Generic. Values are stored through JValue's conversion to int.
        /// </summary>
        public void Deserialize(JSON.JValue pJson)
        {
            _upgrades.Clear();

            LatestUpgradeTime = System.DateTime.MinValue;
            LatestUpgradeType = Upgrades.Generic;

            if (!pJson.IsNull)
            {
                JSON.JValue upgradesObj = pJson["upgrades"];

                if (!upgradesObj.IsNull)
                {
                    foreach (KeyValuePair<string, JSON.JValue> pair in upgradesObj.KeyValuePairs)
                    {
                        _upgrades[pair.Key] = pair.Value;
                    }
                }

                LatestUpgradeType = (Upgrades)(int)pJson["latestUpgradeType"];
            }
        }

    } // UpgradeInventory

} // EVDAFEN
