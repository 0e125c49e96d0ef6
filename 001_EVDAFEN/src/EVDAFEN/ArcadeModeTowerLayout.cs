/*
 * Builds an endless tower procedurally, turning a height into a floor level and that level into a
 * skin, a floor description, coins and powerups. GetFloorDescription is the main path: fixed rules
 * handle the floors at and just above StartFloor and every fiftieth floor, then a random width is
 * drawn from level-dependent ranges and passed to the factory of the current section. Sections
 * alternate between plain stretches and weighted random gimmick stretches whose choice and maximum
 * length depend on the level. The only changing state is _currentFloorSection, so floors are meant
 * to be requested in rising order; a request below the section's start resets it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
    public class ArcadeModeTowerLayout : ITowerLayout
    {
        /// <summary>
        /// A run of consecutive levels, StartFloor through StartFloor + Height - 1, whose non-fixed
        /// floors all come from SpawnData's factory.
        /// </summary>
        private class FloorSection
        {
            public int StartFloor;
            public int Height;
            public GimmickSpawnData SpawnData;
        }

        /// <summary>
        /// Rules for one floor type: which levels it may be picked on, how long its sections run,
        /// its pick weight and the minimum width its factory receives.
        /// </summary>
        protected class GimmickSpawnData
        {
            public int MinSectionLength;
            public int MaxSectionLength;
            /// <summary>
            /// Level at which the maximum section length reaches MaxSectionLength; from
            /// BeginAtFloor up to this level the maximum grows linearly from MinSectionLength.
            /// </summary>
            public int MaxSectionLengthAtFloor;
            public float Weight;
            public int BeginAtFloor;
            /// <summary>
            /// Inclusive last level for random picks; entries that do not set it stay eligible
            /// through level 99999999.
            /// </summary>
            public int EndAtFloor = 99999999;
            /// <summary>
            /// GetFloorDescription raises any narrower random width to this value, so the
            /// horizontal moving entry below always gets at least 4 segments.
            /// </summary>
            public int MinWidth = 1;
            /// <summary>
            /// Builds the floor description from the final width in segments.
            /// </summary>
            public Func<int, IFloorDescription> Factory;
        }

        /// <summary>
        /// Section that levels are currently taken from; null until the first floor past the fixed
        /// rules is requested, and replaced only by UpdateCurrentFloorSection.
        /// </summary>
        private ArcadeModeTowerLayout.FloorSection _currentFloorSection;
        /// <summary>
        /// World units between consecutive floors; GetFloorLevelAtHeight and GetHeightAtFloorLevel
        /// convert with it in opposite directions.
        /// </summary>
        private const float FloorSpacing = 4.71f;
        private const float CoinFormationSpacing = 0.9f;
        private static readonly CoinFormation[] CoinFormations = new CoinFormation[]
        {
            new CoinFormation(CoinFormationSpacing, new float[]
            {
                -1f,
                0f,
                1f,
                0f,
                -1f,
                2f,
                1f,
                2f
            }),
            new CoinFormation(CoinFormationSpacing, new float[]
            {
                -2f,
                0f,
                0f,
                0f,
                2f,
                0f
            }),
            new CoinFormation(CoinFormationSpacing, new float[]
            {
                -2f,
                0f,
                0f,
                0f,
                2f,
                0f,
                -2f,
                2f,
                0f,
                2f,
                2f,
                2f
            }),
            new CoinFormation(CoinFormationSpacing, new float[]
            {
                -2f,
                0f,
                0f,
                0f,
                2f,
                0f,
                -1f,
                2f,
                1f,
                2f
            }),
            new CoinFormation(CoinFormationSpacing, new float[]
            {
                -1f,
                0f,
                1f,
                0f,
                0f,
                2f
            })
        };

        /// <summary>
        /// Plain floors: section lengths come straight from Random.Range(5, 25), so 5 to 24 levels,
        /// and GetRandomSpawnData falls back to this entry when nothing else is eligible.
        /// </summary>
        private static readonly ArcadeModeTowerLayout.GimmickSpawnData _normalSpawnDefinition = new ArcadeModeTowerLayout.GimmickSpawnData
        {
            EndAtFloor = int.MaxValue,
            MinSectionLength = 5,
            MaxSectionLength = 25,
            MaxSectionLengthAtFloor = int.MaxValue,
            Weight = 1f,
            Factory = ((int w) => new NormalFloorDescription(w))
        };

        /// <summary>
        /// Gimmicks unlock at levels 100, 200, 300 and 400; the bumper entry stops after 600 and
        /// the moving bumper after 1000. With equal weights, each eligible entry is about equally
        /// likely.
        /// </summary>
        private static readonly ArcadeModeTowerLayout.GimmickSpawnData[] _basicGimmickSpawnDefinitions = new ArcadeModeTowerLayout.GimmickSpawnData[]
        {
            new GimmickSpawnData
            {
                BeginAtFloor = 100,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 400,
                Weight = 1f,
                MinWidth = 4,
                Factory = ((int w) => new HorizontalMovingFloorDescription(w))
            },
            new GimmickSpawnData
            {
                BeginAtFloor = 200,
                EndAtFloor = 600,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 500,
                Weight = 1f,
                Factory = ((int w) => new BumperFloorDescription(w))
            },
            new GimmickSpawnData
            {
                BeginAtFloor = 300,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 600,
                Weight = 1f,
                Factory = ((int w) => new BreakableFloorDescription(w))
            },
            new GimmickSpawnData
            {
                BeginAtFloor = 400,
                EndAtFloor = 1000,
                MinSectionLength = 5,
                MaxSectionLength = 30,
                MaxSectionLengthAtFloor = 700,
                Weight = 1f,
                Factory = ((int w) => new MovingBumperFloorDescription(w))
            }
        };

        public int StartFloor
        {
            get;
            set;
        }

        /// <summary>
        /// Candidate table for GetRandomSpawnData; an override replaces the whole set of gimmicks.
        /// </summary>
        protected virtual ArcadeModeTowerLayout.GimmickSpawnData[] GimmickSpawnDefinitions
        {
            get
            {
                return ArcadeModeTowerLayout._basicGimmickSpawnDefinitions;
            }
        }

        /// <summary>
        /// UpdateCurrentFloorSection compares sections against this by reference, so an override
        /// must return the same instance on every call for plain and gimmick sections to alternate.
        /// </summary>
        protected virtual ArcadeModeTowerLayout.GimmickSpawnData NormalSpawnDefinition
        {
            get
            {
                return ArcadeModeTowerLayout._normalSpawnDefinition;
            }
        }

        /// <summary>
        /// Splits every 700 levels into seven bands of 100, one skin each. For example, level 1234
        /// gives 1234 % 700 = 534, which is "Mushroom". A negative level leaves a negative
        /// remainder and so gets "Stone".
        /// </summary>
        public virtual string GetSkinAtHeight(float pHeight)
        {
            int cycleLevel = this.GetFloorLevelAtHeight(pHeight) % 700;
            if (cycleLevel < 100)
            {
                return "Stone";
            }
            if (cycleLevel < 200)
            {
                return "Snow";
            }
            if (cycleLevel < 300)
            {
                return "Metal";
            }
            if (cycleLevel < 400)
            {
                return "Awning";
            }
            if (cycleLevel < 500)
            {
                return "Laser";
            }
            if (cycleLevel < 600)
            {
                return "Mushroom";
            }
            return "Cake";
        }

        /// <summary>
        /// Returns a random width in segments, or 0 for a floor that should be left out. Each level
        /// band has a fixed minimum and a maximum that shrinks linearly across the band, and both
        /// bounds are inclusive.
        /// </summary>
        public virtual int GetFloorWidthAtLevel(int floorLevel)
        {
            // Past level 1000, odd levels may be dropped with a chance rising from 0 to 1 over the
            // next 500 levels; level 1251 has a 251 / 500 chance, and every odd level past 1500
            // returns 0.
            if (floorLevel > 1000 && floorLevel % 2 == 1)
            {
                float missingChance = Mathf.Clamp((floorLevel - 1000) / 500f, 0f, 1f);
                if (UnityEngine.Random.value <= missingChance)
                {
                    return 0;
                }
            }
            int minWidth;
            int maxWidth;
            // Lerp clamps its fraction, so levels below 0 keep this band's starting maximum of 15.
            if (floorLevel < 50)
            {
                minWidth = 7;
                maxWidth = Mathf.RoundToInt(Mathf.Lerp(15f, 9f, floorLevel / 50f));
            }
            else if (floorLevel < 200)
            {
                minWidth = 6;
                maxWidth = Mathf.RoundToInt(Mathf.Lerp(13f, 7f, (floorLevel - 50) / 150f));
            }
            else if (floorLevel < 300)
            {
                minWidth = 5;
                maxWidth = Mathf.RoundToInt(Mathf.Lerp(9f, 6f, (floorLevel - 200) / 100f));
            }
            else if (floorLevel < 500)
            {
                minWidth = 4;
                // Level 350: fraction 0.25, Lerp gives 6.25, which rounds to 6, so the width is
                // drawn from 4 to 6.
                maxWidth = Mathf.RoundToInt(Mathf.Lerp(7f, 4f, (floorLevel - 300) / 200f));
            }
            else if (floorLevel < 750)
            {
                minWidth = 3;
                maxWidth = Mathf.RoundToInt(Mathf.Lerp(7f, 4f, (floorLevel - 500) / 250f));
            }
            else if (floorLevel < 1000)
            {
                minWidth = 3;
                maxWidth = Mathf.RoundToInt(Mathf.Lerp(6f, 3f, (floorLevel - 750) / 250f));
            }
            else if (floorLevel < 1500)
            {
                minWidth = 2;
                maxWidth = Mathf.RoundToInt(Mathf.Lerp(4f, 2f, (floorLevel - 1000) / 500f));
            }
            else
            {
                // From level 1500 on, every floor that is not dropped is exactly 2 segments wide.
                minWidth = (maxWidth = 2);
            }
            // The int Range excludes its upper bound, so the + 1 makes maxWidth inclusive.
            return UnityEngine.Random.Range(minWidth, maxWidth + 1);
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins, so fixed floors never draw random
        /// numbers or touch the current section.
        /// </summary>
        public virtual IFloorDescription GetFloorDescription(float pHeight)
        {
            int floorLevelAtHeight = this.GetFloorLevelAtHeight(pHeight);
            // The two levels just above StartFloor are always gaps. Because this runs before the
            // milestone check, a StartFloor of 49 makes level 50 a gap.
            if (floorLevelAtHeight > StartFloor && floorLevelAtHeight <= StartFloor + 2)
            {
                return MissingFloorDescription.StaticInstance;
            }
            // Every fiftieth level and the start level span the full 20-segment width as plain
            // floors.
            if (floorLevelAtHeight % MilestoneFloorSpacing == 0 || floorLevelAtHeight == StartFloor)
            {
                return new NormalFloorDescription(FullWidthInSegments);
            }
            int floorWidthAtLevel = this.GetFloorWidthAtLevel(floorLevelAtHeight);
            // A dropped odd level returns before the section is updated; the section's level range
            // still counts it.
            if (floorWidthAtLevel == 0)
            {
                return MissingFloorDescription.StaticInstance;
            }
            UpdateCurrentFloorSection(floorLevelAtHeight);
            // The section is updated first because the factory and its MinWidth come from
            // whichever section covers this level.
            return _currentFloorSection.SpawnData.Factory(Mathf.Max(floorWidthAtLevel, _currentFloorSection.SpawnData.MinWidth));
        }

        /// <summary>
        /// Keeps _currentFloorSection covering pLevel. A missing section or a level below its start
        /// begins a 60-level plain section at pLevel. Once pLevel passes the section's last level,
        /// a new section starts at pLevel itself, so levels skipped by GetFloorDescription are not
        /// counted against its length. For example, a first call at level 10 gives a plain section
        /// for levels 10 to 69, and level 70 starts the next one.
        /// </summary>
        private void UpdateCurrentFloorSection(int pLevel)
        {
            if (this._currentFloorSection == null || pLevel < this._currentFloorSection.StartFloor)
            {
                this._currentFloorSection = new ArcadeModeTowerLayout.FloorSection
                {
                    SpawnData = this.NormalSpawnDefinition,
                    Height = 60,
                    StartFloor = pLevel
                };
            }
            if (this._currentFloorSection.StartFloor + this._currentFloorSection.Height - 1 < pLevel)
            {
                // Sections alternate: after a gimmick comes a plain section, and after a plain one
                // comes a random pick, which may itself be plain when no gimmick is eligible.
                ArcadeModeTowerLayout.GimmickSpawnData gimmickSpawnData = (this._currentFloorSection.SpawnData != this.NormalSpawnDefinition) ? this.NormalSpawnDefinition : this.GetRandomSpawnData(pLevel);
                int sectionLength;
                if (gimmickSpawnData != this.NormalSpawnDefinition)
                {
                    // Progress from BeginAtFloor toward MaxSectionLengthAtFloor is clamped, so past
                    // that floor the maximum stays MaxSectionLength. For example, bumpers at level
                    // 350 give 0.5, so the maximum is 5 + 0.5 * 25 = 17.
                    float progress = Mathf.Clamp01((float)(pLevel - gimmickSpawnData.BeginAtFloor) / (gimmickSpawnData.MaxSectionLengthAtFloor - gimmickSpawnData.BeginAtFloor));
                    int maxLength = (int)(gimmickSpawnData.MinSectionLength + progress * (gimmickSpawnData.MaxSectionLength - gimmickSpawnData.MinSectionLength));
                    // Range excludes maxLength. If maxLength is not above MinSectionLength, Range
                    // returns MinSectionLength.
                    sectionLength = UnityEngine.Random.Range(gimmickSpawnData.MinSectionLength, maxLength);
                }
                else
                {
                    // The upper bound is exclusive, so plain sections run MinSectionLength to
                    // MaxSectionLength - 1 levels.
                    sectionLength = UnityEngine.Random.Range(gimmickSpawnData.MinSectionLength, gimmickSpawnData.MaxSectionLength);
                }
                this._currentFloorSection = new ArcadeModeTowerLayout.FloorSection
                {
                    Height = sectionLength,
                    SpawnData = gimmickSpawnData,
                    StartFloor = pLevel
                };
            }
        }

        /// <summary>
        /// Weighted roulette over entries whose BeginAtFloor to EndAtFloor range, both ends
        /// inclusive, contains pLevel.
        /// </summary>
        private ArcadeModeTowerLayout.GimmickSpawnData GetRandomSpawnData(int pLevel)
        {
            List<ArcadeModeTowerLayout.GimmickSpawnData> candidates = new List<ArcadeModeTowerLayout.GimmickSpawnData>();
            float totalWeight = 0f;
            ArcadeModeTowerLayout.GimmickSpawnData[] gimmickSpawnDefinitions = this.GimmickSpawnDefinitions;
            for (int i = 0; i < gimmickSpawnDefinitions.Length; i++)
            {
                ArcadeModeTowerLayout.GimmickSpawnData gimmickSpawnData = gimmickSpawnDefinitions[i];
                if (gimmickSpawnData.BeginAtFloor <= pLevel)
                {
                    if (gimmickSpawnData.EndAtFloor >= pLevel)
                    {
                        candidates.Add(gimmickSpawnData);
                        totalWeight += gimmickSpawnData.Weight;
                    }
                }
            }
            // Example at level 350: three entries of weight 1 are eligible, total 3. A dice of 1.7
            // drops to 0.7 after the first entry and to -0.3 after the second, so the bumper entry
            // is returned.
            float dice = UnityEngine.Random.value * totalWeight;
            foreach (ArcadeModeTowerLayout.GimmickSpawnData current in candidates)
            {
                dice -= current.Weight;
                if (dice <= 0f)
                {
                    return current;
                }
            }
            // Reached when no entry is eligible, as below level 100 with the basic table, because
            // the candidate list is then empty and the loop has nothing to test.
            return this.NormalSpawnDefinition;
        }

        public void PostSetupFloor(global::Floor pFloor)
        {
        }

        /// <summary>
        /// Returns false with a null formation when no coins belong on this floor.
        /// </summary>
        public bool GetCoinFormationForFloor(global::Floor pFloor, out CoinFormation pFormation)
        {
            int floorLevelAtHeight = this.GetFloorLevelAtHeight(pFloor.Height);
            // The first ten levels of every fifty-level block, milestone included, get no coins; a
            // negative level gives a negative remainder and is skipped too.
            if (floorLevelAtHeight % MilestoneFloorSpacing < 10)
            {
                pFormation = null;
                return false;
            }
            // The start level and the two gaps above it get no coins either.
            if (floorLevelAtHeight >= StartFloor && floorLevelAtHeight <= StartFloor + 2)
            {
                pFormation = null;
                return false;
            }
            // The result is true only when Choose yields a formation.
            pFormation = CoinFormations.Choose();
            return pFormation != null;
        }

        public bool GetPowerupForFloor(global::Floor pFloor)
        {
            int floorLevelAtHeight = this.GetFloorLevelAtHeight(pFloor.Height);
            // Powerups appear on levels 22, 46, 70 and every 24 levels after; negative levels
            // never match.
            return floorLevelAtHeight % 24 == 22;
        }

        public int GetFloorLevelAtHeight(float pHeight)
        {
            // Levels count from StartFloor at height 0. The added 0.1 lets a height slightly below
            // a floor's exact position map to that floor: 9.40 gives 9.50 / 4.71 ≈ 2.02, so
            // StartFloor + 2, where 9.40 alone would give 1.
            return Mathf.FloorToInt((pHeight + 0.1f) / FloorSpacing) + StartFloor;
        }

        /// <summary>
        /// Inverse of GetFloorLevelAtHeight without its 0.1 tolerance; pIgnoreStartFloor treats
        /// pFloorLevel as counted from height 0 instead of subtracting StartFloor.
        /// </summary>
        public float GetHeightAtFloorLevel(int pFloorLevel, bool pIgnoreStartFloor = false)
        {
            if (pIgnoreStartFloor)
            {
                return pFloorLevel * FloorSpacing;
            }
            return (pFloorLevel - StartFloor) * FloorSpacing;
        }

        public float GetNextFloorHeight(float pPreviousFloorHeight)
        {
            return pPreviousFloorHeight + FloorSpacing;
        }

        public float SegmentBaseWidth
        {
            get
            {
                return 1f;
            }
        }

        public int FullWidthInSegments
        {
            get
            {
                return 20;
            }
        }

        public int MilestoneFloorSpacing
        {
            get
            {
                return 50;
            }
        }

        /// <summary>
        /// Same value as FloorSpacing.
        /// </summary>
        public float CoinRowSpacing
        {
            get
            {
                return 4.71f;
            }
        }

        public bool IsStuntManagerEnabled
        {
            get
            {
                return true;
            }
        }

        protected bool IsMilestoneFloor(int pLevel)
        {
            return pLevel % this.MilestoneFloorSpacing == 0 || pLevel == StartFloor;
        }
    }
}
