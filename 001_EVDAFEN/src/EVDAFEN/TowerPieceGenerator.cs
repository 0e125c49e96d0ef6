/*
 * Supplies the floors and background tiles of one tower skin. Floors come from the inherited
 * pooled floor builder, which gets this skin's segment width. Each background is drawn by weight
 * from one of three lists and pooled under the prefab it came from. Recycling returns a piece to
 * its prefab's pool. ClearBackgrounds destroys the pooled pieces and forgets the pools.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// The pieces of one tower skin: its floors (as a PoolingFloorGenerator of the skin's floor
	/// skin) and its background tiles, drawn by weight and kept per prefab for reuse.
	/// </summary>
	public class TowerPieceGenerator : PoolingFloorGenerator, IBackgroundGenerator
	{
		protected global::TowerSkinManifest _skin;
		/// <summary>
		/// A pool is created the first time its prefab is drawn, and holds only inactive pieces
		/// waiting for reuse.
		/// </summary>
		protected Dictionary<Transform, Stack<BackgroundPiece>> _backgroundPools = new Dictionary<Transform, Stack<BackgroundPiece>>();

		public TowerPieceGenerator(global::TowerSkinManifest pSkin)
			: base(pSkin.Floors)
		{
			_skin = pSkin;
			// This runs in the constructor, before any floor can be built, because floors are only
			// built when GenerateFloor finds nothing in the pool.
			_builder.SegmentWidthInWorldUnits = pSkin.FloorBaseSegmentWidth;
		}

		public global::TowerSkinManifest Skin
		{
			get { return _skin; }
		}

		public BackgroundPiece GenerateBackground()
		{
			return TakeBackground( _skin.Backgrounds, BackgroundPiece.BackgroundType.Normal );
		}

		public BackgroundPiece GenerateBackgroundTransitionUp()
		{
			return TakeBackground( _skin.BackgroundsTop, BackgroundPiece.BackgroundType.TransitionUpwards );
		}

		public BackgroundPiece GenerateBackgroundTransitionDown()
		{
			return TakeBackground( _skin.BackgroundsBottom, BackgroundPiece.BackgroundType.TransitionDownwards );
		}

		public void RecycleBackground(BackgroundPiece pBackgroundObject)
		{
			Stack<BackgroundPiece> pool;
			// A piece with no pool for its prefab, such as one still out when ClearBackgrounds
			// ran, is destroyed instead of being kept.
			if (pBackgroundObject.OriginalPrefab != null && _backgroundPools.TryGetValue( pBackgroundObject.OriginalPrefab, out pool )) {
				pBackgroundObject.gameObject.SetActive( false );
				pool.Push( pBackgroundObject );
			} else {
				Object.Destroy( pBackgroundObject.gameObject );
			}
		}

		public void ClearBackgrounds()
		{
			foreach (Stack<BackgroundPiece> pool in _backgroundPools.Values) {
				foreach (BackgroundPiece piece in pool) {
					Object.Destroy( piece.gameObject );
				}
			}
			_backgroundPools.Clear();
		}

		/// <summary>
		/// Null when the list is empty; LevelGenerator then waits.
		/// </summary>
		protected BackgroundPiece TakeBackground(global::TowerSkinManifest.BackgroundEntry[] pEntries, BackgroundPiece.BackgroundType pType)
		{
			Transform prefab = ChooseWeighted( pEntries );
			if (prefab == null) {
				return null;
			}
			Stack<BackgroundPiece> pool;
			if (!_backgroundPools.TryGetValue( prefab, out pool )) {
				pool = new Stack<BackgroundPiece>();
				_backgroundPools.Add( prefab, pool );
			}
			BackgroundPiece piece;
			if (pool.Count > 0) {
				piece = pool.Pop();
				piece.gameObject.SetActive( true );
			} else {
				Transform instance = (Transform)Object.Instantiate( prefab );
				// A prefab without a BackgroundPiece gets one added, so any transform can serve as
				// a background.
				piece = instance.GetComponent<BackgroundPiece>() ?? instance.gameObject.AddComponent<BackgroundPiece>();
			}
			// Type is set on every hand-out because a pool is keyed by prefab alone. The same
			// prefab listed under two kinds can come back as either.
			piece.Type = pType;
			piece.OriginalPrefab = prefab;
			return piece;
		}

		protected static Transform ChooseWeighted(global::TowerSkinManifest.BackgroundEntry[] pEntries)
		{
			if (pEntries == null || pEntries.Length == 0) {
				return null;
			}
			float total = 0.0f;
			foreach (var entry in pEntries) {
				total += entry.Weight;
			}
			// With weights 1 and 3 the total is 4. A dice of 2.0 falls to 1.0 after the first
			// entry and to -2.0 after the second, so the second entry is chosen.
			float dice = UnityEngine.Random.value * total;
			foreach (var entry in pEntries) {
				dice -= entry.Weight;
				if (dice <= 0.0f) {
					return entry.Prefab;
				}
			}
			// This is reached only if float rounding leaves the dice just above zero after the
			// last entry.
			return pEntries[pEntries.Length - 1].Prefab;
		}
	}
}
