/*
 * Presents the item sequence that a selector derives from one observed item as a read-only
 * inventory. Items, Keys and the lookups rerun the selector on the source's current item every
 * time they are used. Changed turns each update of the source into a Reset carrying the newly
 * selected items.
 */
using WelneLio.Inventories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Reactive.Disposables;

using static WelneLio.Inventories.InventoryItemChangedArg;

namespace WelneLio.Inventories
{
    /// <summary>
    /// ItemInventoryAdapter用のstatic helper。
    /// </summary>
    public static class ItemInventoryAdapter
    {
        /// <summary>
        /// アイテムからInventoryを作成する。
        /// </summary>
        /// <typeparam name="T">アイテムの型</typeparam>
        /// <typeparam name="U">生成するInventoryの型</typeparam>
        /// <param name="source">アイテム本体</param>
        /// <param name="selector">アイテムからInventoryを生成するFunc</param>
        public static INotifyItemChangedInventory<U> ToInventory<T,U>(this INotifyItemChangedItem<T> source, Func<T, IEnumerable<U>> selector)
            where T : IIdentifiable
            where U : IIdentifiable
            => new ItemInventoryAdapter<T, U>(source, selector);
    }


    /// <summary>
    /// Itemから生成されるInventory。
    /// </summary>
    /// <typeparam name="T">アイテムの型。</typeparam>
    /// <typeparam name="U">Inventoryのアイテムの型。</typeparam>
    public class ItemInventoryAdapter<T, U>
        : INotifyItemChangedInventory<U>, ISortableInventory<U>
        where T : IIdentifiable
        where U : IIdentifiable
    {
        private INotifyItemChangedItem<T> _source;
        private Func<T, IEnumerable<U>> _selector;
        public ItemInventoryAdapter(INotifyItemChangedItem<T> source, Func<T, IEnumerable<U>> selector)
        {
            _source = source;
            _selector = selector;
        }

        /// <summary>
        /// 状態の変更を取得する。
        /// </summary>
        public IObservable<IInventoryItemChangedArg<U>> Changed => Observable.Create<IInventoryItemChangedArg<U>>(observer
            => _source.ItemUpdated().Subscribe(x =>
            {
                // Only ItemUpdated is subscribed. Each update reruns the selector on the updated
                // item and sends the whole result as one Reset with no new or old sequences.
                var items = _selector(x);
                observer.OnNext(Reset(items));
            })
            );


        /// <summary>
        /// バケット中の全てのアイテムの列挙を取得する。
        /// </summary>
        public IEnumerable<U> Items => _selector(_source.Item);

        /// <summary>
        /// Enumerating Keys runs the selector again on the source's current item.
        /// </summary>
        public IEnumerable<Identity> Keys => Items.Select(x => x.Id);

        /// <summary>
        /// No sort types are registered, so every sortType gives the items in selector order.
        /// </summary>
        public IEnumerable<U> GetItems(int sortType) => Items;

        /// <summary>
        /// Primary Keyのプロパティの値を指定して要素を取得する。
        /// </summary>
        /// <param name="id">Primary Key</param> 
        /// <returns>要素</returns>
        public U GetItem(Identity id) => TryGetItem(id, out var item) ? item : default(U);

        /// <summary>
        /// Primary Keyのプロパティの値を指定して要素を取得する。
        /// 指定のItemが取得できたかのfunc:boolを返す。
        /// </summary>
        public bool TryGetItem(Identity id, out U item)
        {
            // The scan is linear, one selector run per call, and the first item with a matching Id
            // is returned; a miss leaves item at default.
            item = default(U);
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
