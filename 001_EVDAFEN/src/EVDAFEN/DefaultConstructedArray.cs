/*
 * Wraps a fixed-length array in which every slot gets its own new T() at construction, so reads
 * start from fresh objects instead of default values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace EVDAFEN
{
	public class DefaultConstructedArray<T> : IEnumerable<T> where T : new()
	{
		public DefaultConstructedArray(int pSize)
		{
			// Zero is allowed and yields an empty array.
			if (pSize < 0) {
				throw new ArgumentOutOfRangeException( "pSize" );
			}

			_objects = new T[ pSize ];
			for (int i = 0; i < pSize; ++i) {
				_objects[i] = new T();
			}
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			// The cast reaches the array's generic enumerator.
			return ((IEnumerable<T>)_objects).GetEnumerator();
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator ()
		{
			return _objects.GetEnumerator();
		}

		public int Length
		{
			get {
				return _objects.Length;
			}
		}

		public T this[int pIndex]
		{
			get {
				return _objects[pIndex];
			}
			set {
				_objects[pIndex] = value;
			}
		}

		protected T[] _objects;
	}
}
