/*
 * Extension shortcuts to Cloner.Clone; the sequence overload copies the items into a new array and
 * deep-clones that array.
 */
using System.Collections.Generic;
using System.Linq;

namespace GeneratedCommon.Reflection
{
    public static class ClonerExtensions
    {
        public static T DeepClone<T>(this T x) => Cloner.Clone(x);
        public static T[] DeepClone<T>(this IEnumerable<T> x) => Cloner.Clone(x.ToArray());
    }
}
