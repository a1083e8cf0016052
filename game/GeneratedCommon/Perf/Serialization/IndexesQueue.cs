/*
 * Collects Indexes in the order they were first added, without duplicates: the HashSet checks
 * membership and the List keeps the order. Adding Indexes.Empty discards everything collected so
 * far. From then on the queue reports exactly one item, Empty, and ignores further adds until
 * Clear resets it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace GeneratedCommon.Perf.Serialization
{
    public class IndexesQueue : IReadOnlyList<Indexes>
    {
        private readonly List<Indexes> _list = new List<Indexes>();
        private readonly HashSet<Indexes> _set = new HashSet<Indexes>();
        private bool _isEmptyAdded = false; // ignore following add request if this is true.

        public void Add(Indexes i)
        {
            if (_isEmptyAdded) return;
            if (i.Equals(Indexes.Empty))
            {
                _isEmptyAdded = true;
                _set.Clear();
                _list.Clear();
            }
            else
            {
                // Duplicates are dropped, so adding A, B, A leaves Count 2 with the order A, B.
                if (_set.Contains(i)) return;
                _set.Add(i);
                _list.Add(i);
            }
        }

        public void Clear()
        {
            _isEmptyAdded = false;
            _set.Clear();
            _list.Clear();
        }

        // ## IReadOnlyList<Indexes>

        public int Count => _isEmptyAdded ? 1 : _list.Count;

        /// <summary>
        /// Once Empty has been added, only index 0 is valid and it returns Empty; any other index
        /// throws IndexOutOfRangeException.
        /// </summary>
        public Indexes this[int index] => 
            _isEmptyAdded ? 
                index == 0 ? Indexes.Empty : Throw() : 
                _list[index];

        private static Indexes Throw() => throw new System.IndexOutOfRangeException();

        IEnumerator<Indexes> IEnumerable<Indexes>.GetEnumerator() => GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public IEnumerator<Indexes> GetEnumerator()
        {
            if (_isEmptyAdded)
            {
                yield return Indexes.Empty;
            }
            else
            {
                foreach (var i in _list) yield return i;
            }
        }

        /// <summary>
        /// Formats the count and then the items joined by " / ". Example: two items give "[2]{a /
        /// b}", where a and b are each item's ToString.
        /// </summary>
        public string Dump()
        {
            var b = new StringBuilder();
            b.Append('[');
            b.Append(Count);
            b.Append("]{");
            var first = true;
            foreach (var i in this)
            {
                if (first) first = false;
                else b.Append(" / ");
                b.Append(i);
            }
            b.Append('}');
            return b.ToString();
        }
    }
}
