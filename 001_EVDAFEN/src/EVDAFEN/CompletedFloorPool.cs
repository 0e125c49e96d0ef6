using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Globally assigns floors to segment-width buckets in order to
	/// re-use them quickly using a minimal amount of time.
	/// </summary>
	public class CompletedFloorPool
	{
		protected const int MinimumFloorsToAllowTaking = 1;

		protected Dictionary<int, RandomizedPool<Floor>> _pools = new Dictionary<int, RandomizedPool<Floor>>();

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CompletedFloorPool()
		{

		}

		/// <summary>
		/// Puts a built floor back into the pool to be re-used.
		/// </summary>
		public void PoolFloor(Floor pFloor)
		{
			// Buckets are keyed by the width in segments, spacing included, as GetFloor looks them up.
			int segments = 0;
			foreach (Floor.SegmentMetadatum md in pFloor.SegmentMetadata) {
				segments += md.Width;
			}
			RandomizedPool<Floor> pool = null;
			if (!_pools.TryGetValue( segments, out pool )) {
				pool = new RandomizedPool<Floor>();
				_pools.Add( segments, pool );
			}
			pool.Recycle( pFloor );
		}

		/// <summary>
		/// Attempts to take a floor of a given width from the pool, returning
		/// null if there is currently no floor of the proper size available.
		/// </summary>
		public Floor GetFloor(int pSegmentWidth)
		{
			RandomizedPool<Floor> pool = null;
			if (!_pools.TryGetValue( pSegmentWidth, out pool )) {
				return null;
			}

			// With the minimum at 1, this only rejects an empty bucket.
			if (pool.Count < MinimumFloorsToAllowTaking) {
				return null;
			}
			return pool.Take();
		}

		/// <summary>
		/// Destroys all floors in this pool, freeing resources. Note that it is
		/// not generally safe to use floors that are still contained in this pool.
		/// </summary>
		public void Clear()
		{
			// Each bucket is drained one floor at a time. The emptied buckets stay in the
			// dictionary.
			foreach (var kvp in _pools) {
				while (!kvp.Value.IsEmpty) {
					UnityEngine.Object.Destroy( kvp.Value.Take().gameObject );
				}
			}
		}
	}
}
