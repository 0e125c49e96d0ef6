/*
 * Collection helpers: First, ToList and Sorted as sequence extensions, a static Join for strings
 * and Concatenate for arrays. Each builds a new result from its input and leaves the input itself
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace EVDAFEN
{
    public static class EnumerableExtensions
    {
        public static T First<T> (this IEnumerable<T> pEnumerable)
        {
            using (IEnumerator<T> enumerator = pEnumerable.GetEnumerator())
            {
                if (enumerator.MoveNext())
                    return enumerator.Current;
            }
            // An empty sequence throws instead of returning default(T), so a null or zero first
            // element stays distinct from no element.
            throw new InvalidOperationException("Enumerable is empty");
        }

        public static List<T> ToList<T>(this IEnumerable<T> pEnumerable)
        {
            List<T> list = new List<T>();
            foreach (T item in pEnumerable)
                list.Add(item);
            return list;
        }

        public static string Join(string pSeparator, IEnumerable<string> pValues)
        {
            StringBuilder builder = new StringBuilder();
            using (IEnumerator<string> enumerator = pValues.GetEnumerator())
            {
                // The first item goes in without a separator and every later one is preceded by
                // it: "a","b","c" with "," gives "a,b,c"; an empty sequence gives an empty string.
                if (enumerator.MoveNext())
                {
                    builder.Append(enumerator.Current);
                    while (enumerator.MoveNext())
                        builder.Append(pSeparator).Append(enumerator.Current);
                }
            }
            return builder.ToString();
        }
        
        public static IEnumerable<T> Sorted<T>(this IEnumerable<T> pEnumerable, Comparison<T> pComparer = null)
        {
            // Sorting a copy leaves the source untouched; List.Sort is not stable, so equal items
            // may change order.
            List<T> list = new List<T>(pEnumerable);
            if (pComparer != null)
            {
                list.Sort(pComparer);
            }
            else
            {
                // Without a comparer the default comparer of T is used, which throws
                // InvalidOperationException when T does not implement IComparable.
                list.Sort();
            }
            return list;
        }
        
        public static T[] Concatenate<T>(this T[] pArray1, params T[][] pMore)
        {
            // The total length is summed first so the result is allocated once: [1,2] with [3] and
            // [4,5] gives length 5, copied at offsets 0, 2 and 3.
            int length = pArray1.Length;
            foreach (T[] arr in pMore)
                length += arr.Length;
            T[] result = new T[length];
            pArray1.CopyTo(result, 0);
            int offset = pArray1.Length;
            foreach (T[] arr in pMore)
            {
                arr.CopyTo(result, offset);
                offset += arr.Length;
            }
            return result;
        }
    }
}
