using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// A pool that returns random results one at a time.
	/// </summary>
	/// <remarks>
	/// Note that the speed of this pool will degrade as the count of
	/// items in the pool increases, because the implementation is more
	/// compact than one would use for a queue, at the cost of
	/// O(n) removal performance.
	/// </remarks>
	public class RandomizedPool<T> : IPool<T> where T : class
	{
		/// <summary>
		/// Instantiates a new instance of a RandomizedPool.
		/// </summary>
		public RandomizedPool()
		{
		}

		/// <summary>
		/// Gets a count of Take calls that have not yet been balanced by a Recycle call.
		/// </summary>
		/// <remarks>
		/// Essentially, this returns the amount of objects that are currently owned outside
		/// the pool. Recycling objects that were never taken makes this value negative.
		/// </remarks>
		public int Balance
		{
			get {
				return _balanceCounter;
			}
		}

		/// <summary>
		/// Gets a number of items in the pool.
		/// </summary>
		public int Count
		{
			get {
				return _storage.Count;
			}
		}

		/// <summary>
		/// Gets whether the pool is empty, i.e. its <c>Count</c> is zero.
		/// </summary>
		public bool IsEmpty
		{
			get {
				return (Count == 0);
			}
		}

		/// <summary>
		/// Gets whether callers should be expected to call Take without null-checking
		/// the resulting value.
		/// </summary>
		public bool CanTake
		{
			get {
				return !IsEmpty;
			}
		}

		/// <summary>
		/// Returns a random item from the pool, or null if the pool is empty.
		/// </summary>
		public T Take()
		{
			// Returns null when empty instead of throwing, which is why T is constrained to class.
			if (IsEmpty) {
				return null;
			}

			int index = UnityEngine.Random.Range( 0, _storage.Count );
			T value = _storage[index];
			// Move the last item into the taken slot, then remove the end, so RemoveAt never
			// shifts elements. When index is the last slot, it assigns to itself and is then
			// removed.
			_storage[index] = _storage[_storage.Count-1];
			_storage.RemoveAt( _storage.Count - 1 );
			// Take adds one to the balance and Recycle subtracts one.
			_balanceCounter++;

			return value;
		}

		/// <summary>
		/// Adds an item to the pool.
		/// </summary>
		public void Recycle(T pObject)
		{
			if (pObject == null) {
				throw new ArgumentNullException( "pObject" );
			}

			// Duplicates are not checked: an object recycled twice can later be taken twice.
			_balanceCounter--;
			_storage.Add( pObject );
		}

		private int _balanceCounter = 0;
		private List<T> _storage = new List<T>();
	}
}
