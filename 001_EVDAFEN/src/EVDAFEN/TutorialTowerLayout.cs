/*
 * Wraps another tower layout and overrides levels 1 to 24 with a fixed script, passing everything
 * else through unchanged. GetFloorDescription and GetCoinFormationForFloor look up the entry at
 * index level - 1; every other member, including StartFloor, forwards to the base layout, so level
 * numbers and heights are the base's. Scripted entries can mark a gap, hand a level back to the
 * base's own floor generation, or place a plain floor of set width and position, with an optional
 * fixed coin formation.
 */
using System;

namespace EVDAFEN
{
    public class TutorialTowerLayout : ITowerLayout
    {
        /// <summary>
        /// One scripted level: Width 0 means a gap, a negative Width means the base layout decides,
        /// and any other width gives a plain floor placed by Position.
        /// </summary>
        private struct ScriptedFloor
        {
            public int Position;
            public int Width;
            public bool CoinPile;
            public static readonly TutorialTowerLayout.ScriptedFloor Missing = new TutorialTowerLayout.ScriptedFloor(0, 0, false);
            public static readonly TutorialTowerLayout.ScriptedFloor Random = new TutorialTowerLayout.ScriptedFloor(-1, -1, false);
            public ScriptedFloor(int pos, int w, bool pile = false)
            {
                this.Position = pos;
                this.Width = w;
                this.CoinPile = pile;
            }
        }

        private ITowerLayout _baseLayout;

        /// <summary>
        /// Index i scripts level i + 1: levels 1 and 2 are gaps, levels 10 and 11 come from the
        /// base layout, and levels 9 and 16 carry coin piles.
        /// </summary>
        private readonly TutorialTowerLayout.ScriptedFloor[] _scriptedFloors = new TutorialTowerLayout.ScriptedFloor[]
        {
            TutorialTowerLayout.ScriptedFloor.Missing,
            TutorialTowerLayout.ScriptedFloor.Missing,
            new TutorialTowerLayout.ScriptedFloor(6, 8, false),
            new TutorialTowerLayout.ScriptedFloor(0, 12, false),
            new TutorialTowerLayout.ScriptedFloor(12, 8, false),
            new TutorialTowerLayout.ScriptedFloor(8, 8, false),
            new TutorialTowerLayout.ScriptedFloor(4, 10, false),
            new TutorialTowerLayout.ScriptedFloor(0, 7, false),
            new TutorialTowerLayout.ScriptedFloor(14, 6, true),
            TutorialTowerLayout.ScriptedFloor.Random,
            TutorialTowerLayout.ScriptedFloor.Random,
            new TutorialTowerLayout.ScriptedFloor(0, 8, false),
            new TutorialTowerLayout.ScriptedFloor(4, 8, false),
            new TutorialTowerLayout.ScriptedFloor(5, 10, false),
            new TutorialTowerLayout.ScriptedFloor(13, 7, false),
            new TutorialTowerLayout.ScriptedFloor(0, 6, true),
            new TutorialTowerLayout.ScriptedFloor(0, 10, false),
            new TutorialTowerLayout.ScriptedFloor(8, 9, false),
            new TutorialTowerLayout.ScriptedFloor(14, 4, false),
            new TutorialTowerLayout.ScriptedFloor(2, 9, false),
            new TutorialTowerLayout.ScriptedFloor(12, 8, false),
            new TutorialTowerLayout.ScriptedFloor(0, 8, false),
            new TutorialTowerLayout.ScriptedFloor(14, 6, false),
            new TutorialTowerLayout.ScriptedFloor(2, 6, false)
        };

        /// <summary>
        /// Stored in the base layout, so the script and the base agree on which level a height maps
        /// to.
        /// </summary>
        public int StartFloor
        {
            get
            {
                return this._baseLayout.StartFloor;
            }
            set
            {
                this._baseLayout.StartFloor = value;
            }
        }

        public TutorialTowerLayout(ITowerLayout pBaseLayout)
        {
            this._baseLayout = pBaseLayout;
        }

        public string GetSkinAtHeight(float pHeight)
        {
            return this._baseLayout.GetSkinAtHeight(pHeight);
        }

        public IFloorDescription GetFloorDescription(float pHeight)
        {
            // The level already includes StartFloor; levels below 1 or above 24 skip the script
            // entirely.
            int scriptIndex = this.GetFloorLevelAtHeight(pHeight) - 1;
            if (scriptIndex >= 0 && scriptIndex < this._scriptedFloors.Length)
            {
                if (this._scriptedFloors[scriptIndex].Width == 0)
                {
                    return MissingFloorDescription.StaticInstance;
                }
                if (this._scriptedFloors[scriptIndex].Width < 0)
                {
                    // Random entries still use the base's floor generation, including any state it
                    // keeps.
                    return this._baseLayout.GetFloorDescription(pHeight);
                }
                // The offset is (-FullWidthInSegments / 2 + Position) * SegmentBaseWidth with
                // integer halving; with a base of 20 segments of width 1, level 3 (Position 6,
                // Width 8) gives (-10 + 6) * 1 = -4.
                return new NormalFloorDescription(this._scriptedFloors[scriptIndex].Width, (-this.FullWidthInSegments / 2 + this._scriptedFloors[scriptIndex].Position) * this.SegmentBaseWidth);
            }
            else
            {
                return this._baseLayout.GetFloorDescription(pHeight);
            }
        }

        public bool GetCoinFormationForFloor(global::Floor pFloor, out CoinFormation pFormation)
        {
            // Uses the floor's OriginalLevel rather than its height, with the same index rule.
            // Scripted levels, including those whose floor came from the base layout, get coins
            // only from the script.
            int scriptIndex = pFloor.OriginalLevel - 1;
            if (scriptIndex >= 0 && scriptIndex < this._scriptedFloors.Length)
            {
                if (this._scriptedFloors[scriptIndex].CoinPile)
                {
                    // A fixed formation, built anew on each call.
                    pFormation = new CoinFormation(0.9f, new float[]
                    {
                        -1f,
                        0f,
                        1f,
                        0f,
                        0f,
                        2f
                    });
                    return true;
                }
                pFormation = null;
                return false;
            }
            else
            {
                return this._baseLayout.GetCoinFormationForFloor(pFloor, out pFormation);
            }
        }

        public bool GetPowerupForFloor(global::Floor pFloor)
        {
            return this._baseLayout.GetPowerupForFloor(pFloor);
        }

        public int GetFloorLevelAtHeight(float pHeight)
        {
            return this._baseLayout.GetFloorLevelAtHeight(pHeight);
        }

        public float GetNextFloorHeight(float pPreviousFloorHeight)
        {
            return this._baseLayout.GetNextFloorHeight(pPreviousFloorHeight);
        }

        public float SegmentBaseWidth
        {
            get
            {
                return this._baseLayout.SegmentBaseWidth;
            }
        }

        public int FullWidthInSegments
        {
            get
            {
                return this._baseLayout.FullWidthInSegments;
            }
        }

        public int MilestoneFloorSpacing
        {
            get
            {
                return this._baseLayout.MilestoneFloorSpacing;
            }
        }

        public float CoinRowSpacing
        {
            get
            {
                return this._baseLayout.CoinRowSpacing;
            }
        }

        public float GetHeightAtFloorLevel(int pFloorLevel, bool pIgnoreStartFloor = false)
        {
            return this._baseLayout.GetHeightAtFloorLevel(pFloorLevel, pIgnoreStartFloor);
        }

        public bool IsStuntManagerEnabled
        {
            get
            {
                return this._baseLayout.IsStuntManagerEnabled;
            }
        }
    }
}
