/*
 * Exposes an ObservableCollection as an inventory without copying it, so Items always reflects the
 * collection's current contents. Lookups scan it linearly and return the first item whose Id
 * matches; GetItem gives default(T) when none matches.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WelneLio.Inventories
{
    /// <summary>
    /// ObservableCollectionのアダプタークラス。
    /// </summary>
    public class ObservableCollectionAdapter<T>
        : IInventory<T>
        where T : IIdentifiable
    {
        private ObservableCollection<T> _items;
        public ObservableCollectionAdapter(ObservableCollection<T> items)
            => _items = items;

        /// <summary>
        /// バケット中の全てのアイテムの列挙を取得する。
        /// </summary>
        public IEnumerable<T> Items => _items;

        /// <summary>
        /// Primary Keyのプロパティの値を指定して要素を取得する。
        /// </summary>
        /// <param name="id">Primary Key</param> 
        /// <returns>要素</returns>
        public T GetItem(Identity id)
        {
            return this.TryGetItem(id, out var item) ? item : default(T);
        }

        /// <summary>
        /// Primary Keyのプロパティの値を指定して要素を取得する。
        /// 指定のItemが取得できたかのfunc:boolを返す。
        /// </summary>
        public bool TryGetItem(Identity id, out T item)
        {
            // Set before the scan, so a miss returns false with item left at default(T).
            item = default(T);
            foreach (var x in Items)
            {
                if (x.Id != id) continue;
                item = x;
                return true;
            }
            return false;
        }
    }
}
