using System;
using System.Collections.Generic;
using System.Globalization;
using EVDAFEN.JSON;

namespace EVDAFEN
{
    /// <summary>
    /// Everything the game keeps about the player: coins, unlocks, inventories, stunt progress,
    /// statistics, settings and looks. Saved as one JSON document by PlayerProfileRegistry.
    /// </summary>
    public class PlayerProfile
    {
        public event Action CoinBalanceChanged;

        private int _coinBalance;

        public string Name = "Player";
        public int LifetimeCoins;
        /// <summary>
        /// The highest tier of real-money purchase made, 0 for none.
        /// </summary>
        public int PaidTier;
        public int AlltimeHighestFloor;
        public bool UseTouchControl;
        public bool IsConnectedToFacebook;
        public bool IsFreeOffersEnabled = true;
        public DateTime LastTimeSeenCreditsScreen = DateTime.MinValue;
        /// <summary>
        /// The calendar day the daily reward was last collected, and the streak day it counted as.
        /// </summary>
        public DateTime LastDailyRewardDay = DateTime.MinValue;
        public int DailyRewardStreak;

        public bool OwnsPermanentDoubleCoinUnlock;
        public bool OwnsPermanentHigherStartFloorUnlock;
        public bool OwnsStarterPack;

        public PlayerStats Stats = new PlayerStats();
        public StuntsProgress StuntsProgress = new StuntsProgress();
        public UpgradeInventory UpgradeInventory = new UpgradeInventory();
        public BoosterInventory BoosterInventory = new BoosterInventory();
        public CollectibleInventory CollectibleInventory = new CollectibleInventory();
        public ClothingInventory ClothingInventory = new ClothingInventory();
        /// <summary>
        /// Snapshots of the upgraded values; PlayerProfileRegistry updates them after loading and saving.
        /// </summary>
        public GameplaySettings GameplaySettings = new GameplaySettings();

        private PlayerCustomizationSettings _customizationSettings = new PlayerCustomizationSettings();

        public int CoinBalance
        {
            get { return _coinBalance; }
        }

        /// <summary>
        /// One level per distinct stunt completed.
        /// </summary>
        public int PlayerLevel
        {
            get { return StuntsProgress.CompletedStuntsCount; }
        }

        /// <summary>
        /// The floor a round starts at, as the start floor upgrade gives it.
        /// </summary>
        public int StartFloor
        {
            get { return ScriptableDatabase<global::TowerUpgradeDatabase>.Instance.GetUpgradeData<global::IncreasedStartFloorUpgradeData>().StartFloor; }
        }

        public PlayerCustomizationSettings GetCustomizationSettings()
        {
            return _customizationSettings;
        }

        /// <summary>
        /// Coins earned in play; they count toward LifetimeCoins.
        /// </summary>
        public void GiveCoins(int pCoins)
        {
            LifetimeCoins += pCoins;
            SetCoinBalance(_coinBalance + pCoins);
        }

        /// <summary>
        /// Coins bought or given as a reward.
        /// </summary>
        public void GiveBonusCoins(int pCoins)
        {
            SetCoinBalance(_coinBalance + pCoins);
        }

        /// <summary>
        /// Callers check the balance first.
        /// </summary>
        public void TakeCoins(int pCoins)
        {
            SetCoinBalance(_coinBalance - pCoins);
        }

        public void OnPurchase(int pTier)
        {
            PaidTier = Math.Max(PaidTier, pTier);
        }

        /// <summary>
        /// Gives boosters, keyed by booster id with their counts.
        /// </summary>
        public void GiveItems(Dictionary<string, int> pItems)
        {
            foreach (var item in pItems)
            {
                BoosterInventory.GiveBoosters(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Records a finished round: the best floor and the floors per round.
        /// </summary>
        public void RegisterGameResults(GameResults pResults)
        {
            AlltimeHighestFloor = Math.Max(AlltimeHighestFloor, pResults.Floor);
            Stats.RegisterGame(pResults.Floor);
        }

        private void SetCoinBalance(int pBalance)
        {
            _coinBalance = pBalance;
            if (CoinBalanceChanged != null)
                CoinBalanceChanged();
        }

        public JValue Serialize()
        {
            var json = JValue.EmptyObject;
            json["name"] = Name;
            json["coins"] = _coinBalance;
            json["lifetimeCoins"] = LifetimeCoins;
            json["paidTier"] = PaidTier;
            json["highestFloor"] = AlltimeHighestFloor;
            json["touchControl"] = UseTouchControl;
            json["facebook"] = IsConnectedToFacebook;
            json["freeOffers"] = IsFreeOffersEnabled;
            json["creditsSeen"] = LastTimeSeenCreditsScreen.ToString("o", CultureInfo.InvariantCulture);
            json["dailyRewardDay"] = LastDailyRewardDay.ToString("o", CultureInfo.InvariantCulture);
            json["dailyRewardStreak"] = DailyRewardStreak;
            json["doubleCoins"] = OwnsPermanentDoubleCoinUnlock;
            json["higherStartFloor"] = OwnsPermanentHigherStartFloorUnlock;
            json["starterPack"] = OwnsStarterPack;
            json["stats"] = Stats.Serialize();
            json["stunts"] = StuntsProgress.Serialize();
            json["upgrades"] = UpgradeInventory.Serialize();
            json["boosters"] = BoosterInventory.Serialize();
            json["collectibles"] = CollectibleInventory.Serialize();
            json["clothing"] = ClothingInventory.Serialize();
            json["customization"] = _customizationSettings.Serialize();
            return json;
        }

        /// <summary>
        /// A value missing from pJson keeps the new profile's default.
        /// </summary>
        public void Deserialize(JValue pJson)
        {
            if (pJson["name"].IsString)
                Name = pJson["name"];
            _coinBalance = pJson["coins"];
            LifetimeCoins = pJson["lifetimeCoins"];
            PaidTier = pJson["paidTier"];
            AlltimeHighestFloor = pJson["highestFloor"];
            UseTouchControl = pJson["touchControl"];
            IsConnectedToFacebook = pJson["facebook"];
            if (!pJson["freeOffers"].IsNull)
                IsFreeOffersEnabled = pJson["freeOffers"];
            DateTime creditsSeen;
            if (DateTime.TryParse(pJson["creditsSeen"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out creditsSeen))
                LastTimeSeenCreditsScreen = creditsSeen;
            DateTime dailyRewardDay;
            if (DateTime.TryParse(pJson["dailyRewardDay"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dailyRewardDay))
                LastDailyRewardDay = dailyRewardDay;
            DailyRewardStreak = pJson["dailyRewardStreak"];
            OwnsPermanentDoubleCoinUnlock = pJson["doubleCoins"];
            OwnsPermanentHigherStartFloorUnlock = pJson["higherStartFloor"];
            OwnsStarterPack = pJson["starterPack"];
            Stats.Deserialize(pJson["stats"]);
            StuntsProgress.Deserialize(pJson["stunts"]);
            UpgradeInventory.Deserialize(pJson["upgrades"]);
            BoosterInventory.Deserialize(pJson["boosters"]);
            CollectibleInventory.RemoveAllCollectibles();
            if (pJson["collectibles"].IsArray)
            {
                foreach (var id in pJson["collectibles"].AsList)
                    CollectibleInventory.GiveCollectible(id);
            }
            ClothingInventory.Deserialize(pJson["clothing"]);
            _customizationSettings.Deserialize(pJson["customization"]);
        }
    }
}
