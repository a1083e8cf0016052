/*
 * IComparer adapters: one wraps a single comparison delegate, the other tries a list of
 * comparisons in order and returns the first nonzero result, giving then-by ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio
{
    public class DelegateComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int> _comparer;

        public DelegateComparer(Func<T, T, int> comparer) { _comparer = comparer; }

        public int Compare(T x, T y)
            => _comparer(x, y);
    }

    public class SequentialDelegateComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int>[] _comparers;

        // addition overloads

        public SequentialDelegateComparer(params Func<T, IComparable>[] getOrderFunctions)
            : this(getOrderFunctions.Select(f => new Func<T, T, int>((u1, u2) => f(u1).CompareTo(f (u2)))).ToArray())
        { }
        /// <summary>
        /// Turns each int key selector into a comparison of the selected values and hands the
        /// result to the array constructor.
        /// </summary>
        public SequentialDelegateComparer(params Func<T, int>[] getOrderFunctions)
            : this(getOrderFunctions.Select(f => new Func<T, T, int>((u1, u2) => f(u1).CompareTo(f(u2)))).ToArray())
        { }

        public SequentialDelegateComparer(params Func<T, T, int>[] comparers)
        {
            _comparers = comparers;
        }

        /// <summary>
        /// Example: comparing by level and then by id, levels 5 and 5 tie at 0, so the id
        /// comparison decides. With no comparers every pair compares equal.
        /// </summary>
        public int Compare(T x, T y)
        {
            foreach (var cmp in _comparers)
            {
                var res = cmp(x, y);

                if (res != 0) return res;
            }

            return 0;
        }
    }
}
