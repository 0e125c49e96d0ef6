/*
 * Implements ITowerLayout with fixed placeholder answers that ignore their arguments: one skin
 * name, the shared missing floor description, no coins or powerups, and no next floor.
 */
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// An empty layout, used for initialization purposes.
	/// </summary>
	public class EmptyTowerLayout : ITowerLayout
	{
		TowerSkinProxy _skin;

		public EmptyTowerLayout()
		{
		}

		public int StartFloor { get; set; }

		public string GetSkinAtHeight(float pHeight)
		{
			return "Stone";
		}

		public IFloorDescription GetFloorDescription(float pHeight)
		{
			return MissingFloorDescription.StaticInstance;
		}

		public bool GetCoinFormationForFloor(Floor pFloor, out CoinFormation pFormation)
		{
			// The out value is null whenever false is returned.
			pFormation = null;
			return false;
		}

		public bool GetPowerupForFloor(Floor pFloor)
		{
			return false;
		}

		public int GetFloorLevelAtHeight(float pHeight)
		{
			return 0;
		}

		public float GetNextFloorHeight(float pPreviousFloorHeight)
		{
			// float.MaxValue puts the next floor out of reach whatever the previous height was.
			return float.MaxValue;
		}

		public float SegmentBaseWidth
		{
			get {
				return 1.0f;
			}
		}

		public int FullWidthInSegments
		{
			get {
				return 20;
			}
		}

		public int MilestoneFloorSpacing
		{
			get {
				return 50;
			}
		}

		public int GetCoinTypeCountForHeight(float originalHeight)
		{
			return 1;
		}

		public float CoinRowSpacing
		{
			get {
				return 2.0f;
			}
		}

		public float GetHeightAtFloorLevel(int pFloorLevel, bool pIgnoreStartFloor = false)
		{
			// Every level maps to height 0, and the start-floor flag has no effect.
			return 0;
		}

		public bool IsStuntManagerEnabled
		{
			get {
				return false;
			}
		}
	}
}
