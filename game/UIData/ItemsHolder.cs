/*
 * Holds the MonoBehaviour views that a binder places by index, and destroys a view's GameObject
 * whenever it is removed or the holder is disposed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UIData
{
    public class ItemsHolder<TItemView> : IItemsHolder<TItemView>, IEnumerable<TItemView>, System.IDisposable
        where TItemView : MonoBehaviour
    {
        private readonly List<TItemView> _list = new List<TItemView>();
        public int Count => _list.Count;

        public void Insert(TItemView itemContainer, int index)
        {
            _list.Insert(index, itemContainer);
        }

        public void RemoveAt(int index)
        {
            var container = this[index];
            _list.RemoveAt(index);
            // The view is taken out of the list first; Unity destroys the GameObject at the end of
            // the frame.
            Object.Destroy(container.gameObject);
        }

        public void Dispose()
        {
            foreach (var item in _list)
            {
                Object.Destroy(item.gameObject);
            }

            // Cleared after destroying so the holder is empty for any later use.
            _list.Clear();
        }

        public TItemView this[int index] => _list[index];

        public IEnumerator<TItemView> GetEnumerator() => _list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
