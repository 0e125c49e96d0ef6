using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Builds the floors of one floor skin from its segment prefabs and keeps the floors that come
	/// back for reuse, by width in segments.
	/// </summary>
	public class PoolingFloorGenerator : IFloorGenerator
	{
		/// <summary>
		/// The child of a floor that shows its level number.
		/// </summary>
		protected const string LabelName = "Label";

		protected FloorSkin _floorSkin;
		protected FloorObjectBuilder _builder = new FloorObjectBuilder();
		protected CompletedFloorPool _pool = new CompletedFloorPool();

		public PoolingFloorGenerator(FloorSkin pFloorSkin)
		{
			_floorSkin = pFloorSkin;
		}

		public FloorSkin FloorSkin
		{
			get { return _floorSkin; }
		}

		/// <summary>
		/// Hands out a floor pSegmentWidth segments wide (0 gives an empty floor), reused from the
		/// pool when one of that width waits there.
		/// </summary>
		public Floor GenerateFloor(int pSegmentWidth, string pLabel)
		{
			Floor floor = _pool.GetFloor( pSegmentWidth );
			if (floor == null) {
				floor = BuildFloor( pSegmentWidth );
			}
			floor.Generator = this;
			floor.gameObject.SetActive( true );
			SetLabel( floor, pLabel );
			return floor;
		}

		/// <summary>
		/// Takes a floor back: it loses what its description added and waits inactive in the pool.
		/// </summary>
		public void RecycleFloor(Floor pFloor)
		{
			pFloor.RestoreDefaults();
			pFloor.gameObject.SetActive( false );
			_pool.PoolFloor( pFloor );
		}

		public void ClearFloors()
		{
			_pool.Clear();
		}

		/// <summary>
		/// A left end, a middle of 1-, 2- and 3-wide pieces and a right end; a skin without ends is
		/// all middle.
		/// </summary>
		protected Floor BuildFloor(int pSegmentWidth)
		{
			Floor floor = new GameObject( "Floor" ).AddComponent<Floor>();
			_builder.Begin( floor );
			if (pSegmentWidth >= 2 && HasChoices( _floorSkin.LeftEndSegments ) && HasChoices( _floorSkin.RightEndSegments )) {
				_builder.AddRandom( _floorSkin.LeftEndSegments, 1 );
				AddMiddle( pSegmentWidth - 2 );
				_builder.AddRandom( _floorSkin.RightEndSegments, 1 );
			} else {
				AddMiddle( pSegmentWidth );
			}
			return _builder.End();
		}

		protected void AddMiddle(int pSegmentWidth)
		{
			var sizes = new List<int>();
			while (pSegmentWidth > 0) {
				sizes.Clear();
				for (int size = 1; size <= 3 && size <= pSegmentWidth; size++) {
					if (HasChoices( GetSegments( size ) )) {
						sizes.Add( size );
					}
				}
				if (sizes.Count == 0) {
					// The skin has no piece that fits: the rest stays blank.
					_builder.AddSpacing( pSegmentWidth );
					return;
				}
				int chosen = sizes.Choose();
				_builder.AddRandom( GetSegments( chosen ), chosen );
				pSegmentWidth -= chosen;
			}
		}

		protected Transform[] GetSegments(int pSize)
		{
			switch (pSize) {
				case 1: return _floorSkin.OneWidthSegments;
				case 2: return _floorSkin.TwoWidthSegments;
				default: return _floorSkin.ThreeWidthSegments;
			}
		}

		protected static bool HasChoices(Transform[] pChoices)
		{
			return pChoices != null && pChoices.Length > 0;
		}

		/// <summary>
		/// Shows pLabel on the text of a sign of the skin (made once per floor), or hides the sign
		/// when the label is empty.
		/// </summary>
		protected void SetLabel(Floor pFloor, string pLabel)
		{
			Transform label = pFloor.transform.Find( LabelName );
			if (string.IsNullOrEmpty( pLabel )) {
				if (label != null) {
					label.gameObject.SetActive( false );
				}
				return;
			}
			if (label == null) {
				label = HasChoices( _floorSkin.Signs ) ? (Transform)Object.Instantiate( _floorSkin.Signs.Choose() ) : new GameObject().transform;
				label.name = LabelName;
				label.parent = pFloor.transform;
				label.localPosition = Vector3.zero;
			}
			label.gameObject.SetActive( true );
			tk2dTextMesh text = label.GetComponentInChildren<tk2dTextMesh>();
			if (text == null) {
				text = label.gameObject.AddComponent<tk2dTextMesh>();
			}
			text.text = pLabel;
			text.Commit();
		}
	}
}
