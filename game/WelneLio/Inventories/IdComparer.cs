/*
 * Supplies comparers that order Identity values by unboxing each Value to int, long or string and
 * using that type's CompareTo. Both Values must box exactly the chosen type, or the cast throws.
 */
using System;
using System.Collections.Generic;

namespace WelneLio.Inventories
{
    public static class IdComparer
    {
        public static readonly IComparer<Identity> IntComparer = new Comperer<int>();
        public static readonly IComparer<Identity> LongComparer = new Comperer<long>();
        public static readonly IComparer<Identity> StringComparer = new Comperer<string>();

        private struct Comperer<TValue> : IComparer<Identity> where TValue : IComparable<TValue>
        {
            public int Compare(Identity x, Identity y)
            {
                return ((TValue)x.Value).CompareTo((TValue)y.Value);
            }
        }
    }
}
