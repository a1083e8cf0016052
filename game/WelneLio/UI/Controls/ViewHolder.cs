/*
 * An ordered holder of BindingTarget items backed by a list, with every member forwarding to the
 * inner list.
 */
using System.Collections.Generic;

namespace WelneLio.UI.Controls
{
    public class ViewHolder : UIData.IItemsHolder<BindingTarget>
    {
        List<BindingTarget> _items = new List<BindingTarget>();

        public BindingTarget this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public int Count => _items.Count;

        /// <summary>
        /// Takes the item first and the index second, which is the reverse of List.Insert.
        /// </summary>
        public void Insert(BindingTarget itemContainer, int index)
            => _items.Insert(index, itemContainer);

        public void RemoveAt(int index)
            => _items.RemoveAt(index);

        public IEnumerator<BindingTarget> GetEnumerator()
            => _items.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            => _items.GetEnumerator();

        /// <summary>
        /// Dispose only empties the list; the items themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            _items.Clear();
        }
    }
}
