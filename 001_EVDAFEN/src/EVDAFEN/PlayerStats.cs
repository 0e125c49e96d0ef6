/*
 * Holds the player's lifetime counters and records, mostly as public fields that game code raises
 * directly. RegisterGame feeds the totals behind AverageFloorsPerSession, and
 * RegisterHighestFloorOnSpeedupRecord keeps one maximum per speed-up. Serialize and Deserialize
 * map every value to a JValue object key of the same name and back. A key renamed in only one of
 * the two methods loses that value on the next load.
 */
using System.Collections.Generic;
using EVDAFEN.JSON;

namespace EVDAFEN
{
    /// <summary>
    /// The player's counters and records, kept with the profile.
    /// </summary>
    public class PlayerStats
    {
        public int TimesJumped;
        public int LongestJumpStreakSingle;
        public int LongestJumpStreakDouble;
        public int LongestJumpStreakTriple;
        public int LongestJumpStreakQuadruple;
        public int HighestFloorWithoutCoins;
        public int MostCoinsUsingUmbrella;

        public int BoosterUsesRocket;
        public int BoosterUsesQuickFix;
        public int BoosterUsesKickback;
        public int BoosterUsesCoinucopia;
        public int BoosterUsesPowerShower;

        public int GamesPlayed;
        public int TotalFloors;

        /// <summary>
        /// The highest floor reached at each speed-up of the rising line, keyed by its number in the round.
        /// </summary>
        private Dictionary<int, int> _highestFloorOnSpeedup = new Dictionary<int, int>();

        /// <summary>
        /// 0 before the first game.
        /// </summary>
        public float AverageFloorsPerSession
        {
            // The cast to float comes before the division so that the fraction survives. For
            // example, 30 floors over 4 games gives 7.5 rather than the integer 7.
            get { return GamesPlayed == 0 ? 0f : (float)TotalFloors / GamesPlayed; }
        }

        public void RegisterGame(int pFloor)
        {
            GamesPlayed++;
            // pFloor is added as given, so the average counts the floor each game ended on.
            TotalFloors += pFloor;
        }

        public void RegisterHighestFloorOnSpeedupRecord(int pSpeedupIndex, int pFloor)
        {
            int record;
            // The new value is stored when the index has no entry yet or when pFloor beats the
            // stored value. With 15 stored for index 2, a call with 12 leaves 15, and a call with
            // 20 stores 20.
            if (!_highestFloorOnSpeedup.TryGetValue(pSpeedupIndex, out record) || pFloor > record)
            {
                _highestFloorOnSpeedup[pSpeedupIndex] = pFloor;
            }
        }

        public JValue Serialize()
        {
            var json = JValue.EmptyObject;
            json["TimesJumped"] = TimesJumped;
            json["LongestJumpStreakSingle"] = LongestJumpStreakSingle;
            json["LongestJumpStreakDouble"] = LongestJumpStreakDouble;
            json["LongestJumpStreakTriple"] = LongestJumpStreakTriple;
            json["LongestJumpStreakQuadruple"] = LongestJumpStreakQuadruple;
            json["HighestFloorWithoutCoins"] = HighestFloorWithoutCoins;
            json["MostCoinsUsingUmbrella"] = MostCoinsUsingUmbrella;
            json["BoosterUsesRocket"] = BoosterUsesRocket;
            json["BoosterUsesQuickFix"] = BoosterUsesQuickFix;
            json["BoosterUsesKickback"] = BoosterUsesKickback;
            json["BoosterUsesCoinucopia"] = BoosterUsesCoinucopia;
            json["BoosterUsesPowerShower"] = BoosterUsesPowerShower;
            json["GamesPlayed"] = GamesPlayed;
            json["TotalFloors"] = TotalFloors;

            var speedups = JValue.EmptyObject;
            foreach (var pair in _highestFloorOnSpeedup)
            {
                // JSON object keys are strings, so each speed-up index is written as its decimal
                // text, for example "2".
                speedups[pair.Key.ToString()] = pair.Value;
            }
            json["HighestFloorOnSpeedup"] = speedups;
            return json;
        }

        /// <summary>
        /// A missing value reads as 0.
        /// </summary>
        public void Deserialize(JValue pJson)
        {
            // The records are cleared before the null check, so a null input still empties them.
            // The int fields keep whatever values they held before the call.
            _highestFloorOnSpeedup.Clear();
            if (pJson.IsNull)
                return;

            TimesJumped = pJson["TimesJumped"];
            LongestJumpStreakSingle = pJson["LongestJumpStreakSingle"];
            LongestJumpStreakDouble = pJson["LongestJumpStreakDouble"];
            LongestJumpStreakTriple = pJson["LongestJumpStreakTriple"];
            LongestJumpStreakQuadruple = pJson["LongestJumpStreakQuadruple"];
            HighestFloorWithoutCoins = pJson["HighestFloorWithoutCoins"];
            MostCoinsUsingUmbrella = pJson["MostCoinsUsingUmbrella"];
            BoosterUsesRocket = pJson["BoosterUsesRocket"];
            BoosterUsesQuickFix = pJson["BoosterUsesQuickFix"];
            BoosterUsesKickback = pJson["BoosterUsesKickback"];
            BoosterUsesCoinucopia = pJson["BoosterUsesCoinucopia"];
            BoosterUsesPowerShower = pJson["BoosterUsesPowerShower"];
            GamesPlayed = pJson["GamesPlayed"];
            TotalFloors = pJson["TotalFloors"];

            if (pJson["HighestFloorOnSpeedup"].IsObject)
            {
                foreach (var pair in pJson["HighestFloorOnSpeedup"].KeyValuePairs)
                {
                    // Each key is read back with int.Parse, the reverse of the ToString in
                    // Serialize. A key that is not a whole number throws.
                    _highestFloorOnSpeedup[int.Parse(pair.Key)] = pair.Value;
                }
            }
        }
    }
}
