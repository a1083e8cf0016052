/*
 * Pairs each element of a sequence with its zero-based position and yields IndexedItem values for
 * foreach. A general IEnumerable is walked through its own enumerator, while an IReadOnlyList is
 * read by index. Both return struct enumerables with a public struct GetEnumerator, so foreach
 * over the concrete type uses it without boxing; only the interface implementations box the
 * enumerator. Reset throws in both enumerators.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GeneratedCommon.Common
{
    public static class TupleExtensions
    {
        /// <summary>
        /// T, int (int, T) のタプルで注釈をつける
        /// </summary>
        public static IndexedEnumerable<T> Indexed<T>(this IEnumerable<T> source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            return new IndexedEnumerable<T>(source);
        }
        
        /// <summary>
        /// T, int (int, T) のタプルで注釈をつける
        /// </summary>
        public static IndexedListEnumerable<T> Indexed<T>(this IReadOnlyList<T> source)
        {
            // A List or array argument binds to this overload, because the conversion to
            // IReadOnlyList<T> is more specific than the one to IEnumerable<T>.
            if (source == null) throw new ArgumentNullException(nameof(source));
            return new IndexedListEnumerable<T>(source);
        }
    }

    public readonly struct IndexedEnumerable<T> : IEnumerable<IndexedItem<T>>, IEnumerable
    {
        private readonly IEnumerable<T> _e;
        public IndexedEnumerable(IEnumerable<T> e) => _e = e;
        public Enumerator GetEnumerator() => new Enumerator(_e.GetEnumerator());
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        IEnumerator<IndexedItem<T>> IEnumerable<IndexedItem<T>>.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<IndexedItem<T>>
        {
            private int _i;
            private readonly IEnumerator<T> _e;
            public IndexedItem<T> Current => new IndexedItem<T>(_e.Current, _i);
            internal Enumerator(IEnumerator<T> e)
            {
                // Starts at -1 because MoveNext increments before advancing, so the first element
                // gets index 0; for a, b the items are (a, 0) and (b, 1).
                this._i = -1;
                this._e = e;
            }
            public bool MoveNext() { ++_i; return _e.MoveNext(); }
            object IEnumerator.Current => Current;
            /// <summary>
            /// Disposes the inner enumerator.
            /// </summary>
            public void Dispose() => _e?.Dispose();
            public void Reset() => throw new NotImplementedException();
        }
    }

    public readonly struct IndexedListEnumerable<T> : IEnumerable<IndexedItem<T>>, IEnumerable
    {
        private readonly IReadOnlyList<T> _list;
        public IndexedListEnumerable(IReadOnlyList<T> list) => _list = list;
        public Enumerator GetEnumerator() => new Enumerator(_list);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        IEnumerator<IndexedItem<T>> IEnumerable<IndexedItem<T>>.GetEnumerator() => GetEnumerator();

        public struct Enumerator : IEnumerator<IndexedItem<T>>
        {
            private int _i;
            private readonly IReadOnlyList<T> _list;
            internal Enumerator(IReadOnlyList<T> list)
            {
                this._i = -1;
                this._list = list;
            }
            /// <summary>
            /// Count is read on every step, so the list's length at that moment decides the end,
            /// and Current reads the list when it is accessed rather than from a snapshot.
            /// </summary>
            public bool MoveNext() => ++_i < _list.Count;
            public IndexedItem<T> Current => new IndexedItem<T>(_list[_i], _i);
            object IEnumerator.Current => Current;
            public void Dispose() { }
            public void Reset() => throw new NotImplementedException();
        }
    }
}
