/*
 * A list kept together with a map from int key to position, so items can be found either by the
 * key that keySelector computes or by position. Every change that moves positions rewrites the
 * map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio.Collections
{
    public class IndexedList<TValue> : IEnumerable<TValue>
    {
        private readonly IList<TValue> _list;
        private readonly Func<TValue, int> _keySelector;
        private readonly Dictionary<int, int> _index = new Dictionary<int, int>();

        /// <summary>
        /// Wraps the given list directly, so changes made through this class show in it. Changes
        /// made to the list elsewhere leave the map stale until Reset.
        /// </summary>
        public IndexedList(IList<TValue> list, Func<TValue, int> keySelector)
        {
            _list = list;
            _keySelector = keySelector;
            ResetIndex();
        }

        public IndexedList(IEnumerable<TValue> items, Func<TValue, int> keySelector)
        {
            _list = new List<TValue>();
            _keySelector = keySelector;
            Reset(items);
        }

        public void Reset(IEnumerable<TValue> items)
        {
            _list.Reset(items);
            ResetIndex();
        }

        private void ResetIndex()
        {
            _index.Clear();
            int index = 0;
            foreach(var v in _list)
            {
                var key = _keySelector(v);
                // With duplicate keys, the later item wins the map entry while both stay in the
                // list.
                _index[key] = index;
                index++;
            }
        }

        public TValue this[int key]
        {
            get
            {
                // Throws KeyNotFoundException for an unknown key.
                return _list[_index[key]];
            }
            set
            {
                _list[_index[key]] = value;
            }
        }

        public TValue GetByKey(int key) => this[key];
        public TValue GetByIndex(int index) => _list[index];

        public int Count => _list.Count;

        public bool IsReadOnly => false;

        public ICollection<int> Keys => _index.Keys;
        public ICollection<TValue> Values => _list;

        public void Add(TValue item)
        {
            var key = _keySelector(item);
            Add(key, item);
        }

        /// <summary>
        /// An existing key has its item replaced in place. The key is not checked again against
        /// keySelector of the new value.
        /// </summary>
        public void Add(int key, TValue value)
        {
            var index = default(int);
            if(_index.TryGetValue(key, out index))
            {
                _list[index] = value;
            }
            else
            {
                _list.Add(value);
                _index[key] = _list.Count - 1;
            }
        }

        public void Clear()
        {
            _list.Clear();
            _index.Clear();
        }

        public bool Contains(TValue item) => _list.Contains(item);
        public bool ContainsKey(int key) => _index.ContainsKey(key);

        public IEnumerator<TValue> GetEnumerator() => _list.GetEnumerator();

        public int IndexOf(int key) => _index[key];

        /// <summary>
        /// Returns false for an unknown key.
        /// </summary>
        public bool Remove(int key)
        {
            var index = default(int);
            if(_index.TryGetValue(key, out index))
            {
                RemoveAt(key, index);
                return true;
            }
            return default(bool);
        }

        /// <summary>
        /// The key is recomputed from the stored item, so this depends on the map matching
        /// keySelector.
        /// </summary>
        public void RemoveAt(int index)
        {
            var item = _list[index];
            var key = _keySelector(item);
            RemoveAt(key, index);
        }
        /// <summary>
        /// Example: keys 10, 20 and 30 sit at positions 0, 1 and 2. Removing key 20 at position 1
        /// moves 20 to 0 and 30 to 1, leaves 10 at 0, then drops key 20. Keys are copied to an
        /// array so the dictionary is not enumerated while its values are written.
        /// </summary>
        private void RemoveAt(int key, int index)
        {
            _list.RemoveAt(index);

            foreach(var k in Keys.ToArray())
            {
                var i = _index[k];
                if(i >= index) _index[k] = i - 1;
            }
            _index.Remove(key);
        }

        public bool TryGetValue(int key, out TValue value)
        {
            var index = default(int);
            if(_index.TryGetValue(key, out index))
            {
                value = _list[index];
                return true;
            }
            else
            {
                value = default(TValue);
                return false;
            }
        }

        public TValue GetOrDefault(int key)
        {
            return TryGetValue(key, out var item) ? item : default(TValue);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _list.GetEnumerator();
    }

}
