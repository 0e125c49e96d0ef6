using System;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Builds floor objects by gradually constructing them
	/// from segments.
	/// </summary>
	public class FloorObjectBuilder
	{
		#region Configuration
		/// <summary>
		/// The width of a single segment in world units.
		/// </summary>
		public float SegmentWidthInWorldUnits = 1.0f;
		#endregion

		#region Actions
		/// <summary>
		/// Begins construction of a floor from a previously recycled floor.
		/// </summary>
		/// <param name="pRecycledFloor">The recycled floor to build into.</param>
		public void Begin(Floor pRecycledFloor)
		{
			// A floor is built with Begin, then any Add calls, then End.
			_buildingObject = pRecycledFloor.gameObject;
			_buildingFloor = pRecycledFloor;
			_buildingFloor.ClearSegmentMetadata();
			_segmentParent = pRecycledFloor.ModelParent;

			// Both rotations are reset so segments placed along local x line up on the floor.
			_buildingObject.transform.localRotation = Quaternion.identity;
			_segmentParent.transform.localRotation = Quaternion.identity;

			// _leftOffset is the running floor width in world units, restarted for each floor.
			_leftOffset = 0.0f;
		}

		/// <summary>
		/// Adds a random Segment from an array of choices, recording its width in
		/// segments.
		/// </summary>
		/// <param name="pChoices">The array of choices to pick from. This method must be able to
		/// pick at least one choice, meaning the array can not be empty or null.</param>
		/// <param name="pSegmentWidth">The width of the segment to add.</param>
		public void AddRandom(Transform[] pChoices, int pSegmentWidth)
		{
			if (pChoices == null) {
				throw new ArgumentNullException( "pChoices" );
			}
			if (pChoices.Length < 1) {
				throw new ArgumentException( "Must supply at least one choice of segment" );
			}
			if (_buildingObject == null) {
				throw new InvalidOperationException( "Begin has not been called" );
			}

			int index = UnityEngine.Random.Range( 0, pChoices.Length );
			// Instantiates a copy of the chosen prefab. The choice array is left unchanged.
			Add( (Transform)UnityEngine.Object.Instantiate( pChoices[index] ), pSegmentWidth );
		}

		/// <summary>
		/// Adds a 'blank' segment with a given width. This isn't
		/// an actual game object, thus implicitly inactive, it
		/// just adds some empty space.
		/// </summary>
		/// <param name="pSegmentWidth">The width of the spacing to add.</param>
		public void AddSpacing(int pSegmentWidth)
		{
			Add( null, pSegmentWidth );
		}

		/// <summary>
		/// Adds a specific segment with a given width.
		/// </summary>
		/// <param name="pSegment">The segment to add. Can be null to add blank segments.</param>
		/// <param name="pSegmentWidth">The width of the segment to add.</param>
		public void Add(Transform pSegment, int pSegmentWidth)
		{
			if (pSegment != null) {
				pSegment.localRotation = Quaternion.identity;
				pSegment.parent = _segmentParent;
				// This position is provisional; End repositions every segment to centre the floor.
				pSegment.localPosition = new Vector3( _leftOffset, 0.0f, 0.0f );
				pSegment.gameObject.SetActive( true );
				_buildingFloor.AddSegment( pSegment.gameObject, pSegmentWidth );
			} else {
				// Blank entries are still recorded, so they count toward the floor width and the
				// pool's segment count.
				_buildingFloor.AddSegment( null, pSegmentWidth );
			}

			// Widths 2 and 3 at 1.0 world units per segment give _leftOffset 5.
			_leftOffset += pSegmentWidth * SegmentWidthInWorldUnits;
		}

		/// <summary>
		/// Recalculates segment positions and returns the finished floor.
		/// </summary>
		public Floor End()
		{
			if (_buildingObject == null) {
				throw new InvalidOperationException( "Begin has not been called" );
			}

			float pos = 0.0f;
			foreach (Floor.SegmentMetadatum md in _buildingFloor.SegmentMetadata) {
				if (md.Segment != null) {
					// Each segment's left edge is shifted by half the total width. Widths 2 then 3
					// (total 5) put them at -2.5 and -0.5.
					md.Segment.transform.localPosition = new Vector3( pos - _leftOffset / 2.0f, 0.0f, 0.0f );
				}
				pos += md.Width * SegmentWidthInWorldUnits;
			}

			Floor retVal = _buildingFloor;
			// Clearing these makes AddRandom and End throw until Begin is called again.
			_buildingObject = null;
			_buildingFloor = null;
			return retVal;
		}
		#endregion

		#region Fields
		private float _leftOffset;
		private GameObject _buildingObject;
		private Floor _buildingFloor;
		private Transform _segmentParent;
		#endregion
	}
}
