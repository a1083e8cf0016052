/*
 * Extension helpers over int, int? and double sequences: copying nullable ints into arrays, and
 * Values overloads that yield plain numbers, treat a null sequence as empty and drop items with no
 * value. MaybeArray passes a null sequence through as null instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;

namespace GeneratedCommon.ForIterator
{
    public static class NullableExtensions
    {
        public static int?[] ToArray(this IEnumerable<int?> items)
        {
            // Count() walks the sequence once and the loop walks it again, so the source must
            // yield the same items both times. Otherwise the index runs past the array, or unused
            // slots stay null.
            var array = new int?[items.Count()];
            var i = 0;
            foreach (var item in items)
            {
                array[i] = item;
                i++;
            }

            return array;
        }

        public static IEnumerable<int> Values(this IEnumerable<int?> items) 
            => items?.Where(x => x.HasValue).Select(x => x.Value) ?? Enumerable.Empty<int>();

        public static IEnumerable<double> Values(this IEnumerable<double?> items) 
            => items?.Where(x => x.HasValue).Select(x => x.Value) ?? Enumerable.Empty<double>();
        
        public static IEnumerable<int> Values(this IEnumerable<int> items)
            => items?.AsEnumerable() ?? Enumerable.Empty<int>();

        public static IEnumerable<double> Values(this IEnumerable<double> items)
            => items?.AsEnumerable() ?? Enumerable.Empty<double>();

        public static int?[] ToNullableArray(this IEnumerable<int?> items)
        {
            var array = new int?[items.Count()];
            var i = 0;
            foreach (var item in items)
            {
                array[i] = item;
                i++;
            }

            return array;
        }

        public static T[] MaybeArray<T>(this IEnumerable<T> items) => items?.ToArray();
    }
}
