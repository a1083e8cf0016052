using System;
using System.Collections.Generic;

namespace GeneratedCommon
{
    public static class ListExtensions
    {
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
        {
            foreach (var item in items) list.Add(item);
        }

        /// <summary>
        /// The list must be sorted under compare(key, element). A miss returns the complement of
        /// the index where the key would go.
        /// </summary>
        public static int BinarySearch<TKey, T>(this IList<T> list, TKey key, Func<TKey, T, int> compare)
        {
            var lo = 0;
            var hi = list.Count - 1;
            while (lo <= hi)
            {
                var mid = lo + (hi - lo) / 2;
                var c = compare(key, list[mid]);
                if (c == 0) return mid;
                if (c > 0) lo = mid + 1;
                else hi = mid - 1;
            }
            return ~lo;
        }
    }
}
