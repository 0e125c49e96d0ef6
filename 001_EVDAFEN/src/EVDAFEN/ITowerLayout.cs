/*
 * Defines the tower's geometry and per-height content: segment widths, milestone spacing,
 * conversion between heights and floor levels, and which coin formation or powerup each floor
 * receives.
 */
using UnityEngine;

namespace EVDAFEN
{
    public interface ITowerLayout
    {
        #region properties

        float SegmentBaseWidth { get; }
        int FullWidthInSegments { get; }

        int MilestoneFloorSpacing { get; }

        float CoinRowSpacing { get; }

        bool IsStuntManagerEnabled { get; }

        int StartFloor { get; set; }

        #endregion

        string GetSkinAtHeight(float pHeight);
        IFloorDescription GetFloorDescription(float pHeight);

        float GetNextFloorHeight(float pPreviousFloorHeight);

        int GetFloorLevelAtHeight(float pHeight);
        float GetHeightAtFloorLevel(int pFloorLevel, bool pIgnoreStartFloor = false);

        /// <summary>
        /// Try-style method: the returned bool says whether pFormation holds a formation for this
        /// floor.
        /// </summary>
        bool GetCoinFormationForFloor(Floor pFloor, out CoinFormation pFormation);
        bool GetPowerupForFloor(Floor pFloor);
    }
}
