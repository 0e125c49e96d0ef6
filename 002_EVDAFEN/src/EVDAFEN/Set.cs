namespace EVDAFEN
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Set represents an abstract mathematical set - no duplicate members, only unique constituent objects.
	/// </summary>
	public class Set<T> : IEnumerable, IEnumerable<T>
	{
		/// <summary>
		/// The backing container for the set. Wraps List.
		/// </summary>
		private List<T> _container = new List<T>();

		/// <summary>
		/// Returns an enumerator that iterates through the set.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _container.GetEnumerator();
		}
		
		/// <summary>
		/// Gets the number of elements in the set.
		/// </summary>
		/// <value>
		/// The number of elements contains in the set.
		/// </value>
		public int Count
		{
			get
			{
				return _container.Count;
			}
		}
		
		/// <summary>
		/// Adds the specified key into the set. Will not add duplicate keys.
		/// </summary>
		/// <param name='pKey'>
		/// The key to add to the set.
		/// </param>
		public void Add(T pKey)
		{
			// Uniqueness comes from a linear Contains scan, so Add, Remove and Contains are O(n)
			// and use T's default equality. Adding an existing key does nothing.
			if (!_container.Contains(pKey)) {
				_container.Add(pKey);
			}
		}
		
		/// <summary>
		/// Removes the specified key from the set.
		/// </summary>
		/// <param name='pKey'>
		/// The key to remove from the set.
		/// </param>
		public void Remove(T pKey)
		{
			// Removing a key that is not present does nothing.
			_container.Remove(pKey);
		}
		
		/// <summary>
		/// Checks whether the specified key exists.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the key exists; otherwise, <c>false</c>.
		/// </returns>
		/// <param name='pKey'>
		/// The key to check.
		/// </param>
		public bool Contains(T pKey)
		{
			return _container.Contains(pKey);
		}
		
		/// <summary>
		/// Clears the set of all members.
		/// </summary>
		public void Clear()
		{
			_container.Clear();
		}
		
		/// <summary>
		/// Returns an enumerator that iterates through the set.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			// The backing store is a List, so enumeration follows insertion order.
			return _container.GetEnumerator();
		}
	}
}
