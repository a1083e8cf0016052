using System;
using System.Collections.Generic;

namespace GeneratedCommon
{
    /// <summary>
    /// IComparable&lt;T&gt; as a struct comparer, so default(ComparableComparer&lt;T&gt;) needs no allocation.
    /// </summary>
    public struct ComparableComparer<T> : IComparer<T> where T : IComparable<T>
    {
        public int Compare(T x, T y) => x.CompareTo(y);
    }
}
