/*
 * LINQ-style helpers over arrays and sequences. The methods that yield are lazy, so their
 * delegates run only when, and as often as, the caller enumerates the result. Any, Equals and
 * ToDictionary do their work at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Linq
{
    public static class EnumerableEx
    {
        #region T[ ]
        /// <summary>
        /// Checks Length directly instead of enumerating; a null array throws ArgumentNullException
        /// rather than counting as empty.
        /// </summary>
        public static bool Any<T>(this T[] items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            
            return items.Length > 0;
        }

        public static bool Any<T>(this T[] items, Func<T, bool> predicate)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];
                if (predicate(item)) return true;
            }

            return false;
        }
        #endregion

        #region IEnumerable<T>
        public static IEnumerable<TResult> ZipEx<TFirst, TSecond, TResult>(
            this IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> resultSelector)
        {
            var e1 = first.GetEnumerator();
            var e2 = second.GetEnumerator();

            // && short-circuits, so once first is exhausted second is not advanced, and the output
            // is as long as the shorter input. Example: [1,2,3] zipped with [a,b] yields two
            // results.
            while (e1.MoveNext() && e2.MoveNext())
            {
                TResult result = resultSelector(e1.Current, e2.Current);
                yield return result;
            }
        }

        public static IEnumerable<TResult> ZipEx<TFirst, TSecond, TResult>(
            this IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, int, TResult> resultSelector)
        {
            var e1 = first.GetEnumerator();
            var e2 = second.GetEnumerator();
            int index = 0;

            while (e1.MoveNext() && e2.MoveNext())
            {
                TResult result = resultSelector(e1.Current, e2.Current, index);
                yield return result;

                // index is bumped after the yield, so the first pair gets 0 and the increment
                // happens only when the consumer asks for the next element.
                index++;
            }
        }

        public static bool Equals(this IEnumerable<int?> first, IEnumerable<int?> second, Func<int?, int?, bool> equals)
        {
            var e1 = first.GetEnumerator();
            var e2 = second.GetEnumerator();

            while (e1.MoveNext() && e2.MoveNext())
            {
                var result = equals(e1.Current, e2.Current);
                if (result == false) return false;
            }

            return true;
        }

        /// <summary>
        /// Runs action on each item just before handing it out; enumerating the result twice runs
        /// the action twice, and never enumerating it never runs it.
        /// </summary>
        public static IEnumerable<T> With<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
                yield return item;
            }
        }

        /// <summary>A null sequence counts as empty.</summary>
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> items) => items ?? Enumerable.Empty<T>();
        #endregion

        #region Dictionary
        public static Dictionary<int, T> ToDictionary<T>(this IEnumerable<T> items, Func<T, int> keySelector)
        {
            var dic = new Dictionary<int, T>();
            foreach (var item in items)
            {
                // Dictionary.Add throws ArgumentException on a repeated key, for example two items
                // whose keySelector both return 7.
                dic.Add(keySelector(item), item);
            }

            return dic;
        }
        #endregion
    }
}
