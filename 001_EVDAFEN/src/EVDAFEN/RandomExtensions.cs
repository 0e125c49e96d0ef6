using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVDAFEN
{
	/// <summary>
	/// Provides helpers for picking random elements from collections.
	/// </summary>
	public static class RandomExtensions
	{
		/// <summary>
		/// Choose a random object from an array.
		/// </summary>
		/// <param name="pArray">The array.</param>
		/// <value>Returns the default value if the array is empty</value>
		public static T Choose<T>(this T[] pArray)
		{
			if (pArray == null) {
				throw new ArgumentNullException("pArray");
			}

			if (pArray.Length == 0) {
				return default(T);
			}

			// Int Random.Range excludes the upper bound, so the index always falls in 0..Length-1.
			return pArray[ UnityEngine.Random.Range(0, pArray.Length) ];
		}

		/// <summary>
		/// Choose a random object from an ordered collection.
		/// </summary>
		/// <param name="pList">The ordered collection, usually an array or list.</param>
		/// <value>Returns the default value if the array is empty</value>
		public static T Choose<T>(this IList<T> pList)
		{
			if (pList == null) {
				throw new ArgumentNullException("pArray");
			}

			if (pList.Count == 0) {
				return default(T);
			}

			// The list version has the same bounds: the index always falls in 0..Count-1.
			return pList[ UnityEngine.Random.Range(0, pList.Count) ];
		}
	}
}
