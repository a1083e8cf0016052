/*
 * Maps a source inventory through a selector without keeping a copy. Items, GetItems, the lookups
 * and Changed are each computed from the source when used, with the selector applied to every item
 * or change argument. ConvertFromSource rebuilds change arguments so that reset sequences, Id-only
 * removals and previous items of updates survive the mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace WelneLio.Inventories
{
    /// <summary>
    /// Adapterパターン使用。状態変化を持つアイテムを含むリストのアイテムを状態変化を持つ他の型へ変更して保持する。
    /// </summary>
    internal class MappedInventory<TSource, TResult>
        : INotifyItemChangedInventory<TResult>
        where TSource : IIdentifiable
        where TResult : IIdentifiable
    {

        INotifyItemChangedInventory<TSource> _source;
        Func<TSource, TResult> _selector;
        public MappedInventory(INotifyItemChangedInventory<TSource> source, Func<TSource, TResult> selector)
        {
            _source = source;
            _selector = selector;
        }

        /// <summary>
        /// バケット中の全てのアイテムの列挙を取得する。
        /// </summary>
        public IEnumerable<TResult> Items => _source.Items.Select(_selector);

        /// <summary>
        /// Primary Keyのプロパティの値を指定して要素を取得する。
        /// </summary>
        /// <param name="id">Primary Key</param> 
        /// <returns>要素</returns>
        public TResult GetItem(Identity id) { return TryGetItem(id, out var x) ? x : default(TResult); }

        /// <summary>
        /// Primary Keyのプロパティの値を指定して要素を取得する。
        /// 指定のItemが取得できたかのfunc:boolを返す。
        /// </summary>
        public bool TryGetItem(Identity id, out TResult result)
        {
            result = default(TResult);
            // A miss returns false with default(TResult), and the selector is not called.
            if (!_source.TryGetItem(id, out var item))
                return false;
            result = _selector(item);
            return true;
        }

        /// <summary>
        /// ソートオプションに対応するアイテムの列挙を取得する。
        /// </summary>
        public IEnumerable<TResult> GetItems(int sortType) => _source.GetItems(sortType).Select(_selector);

        /// <summary>
        /// アイテムの状態変更イベントを取得する。
        /// </summary>
        public IObservable<IInventoryItemChangedArg<TResult>> Changed
            => _source.Changed.Select(ConvertFromSource);

        private IInventoryItemChangedArg<TResult> ConvertFromSource(IInventoryItemChangedArg<TSource> arg)
        {
            // Each reset sequence is converted with ToArray, so the selector runs once per element
            // at conversion rather than on every enumeration. Null sequences stay null.
            if (arg.Action == InventoryItemChangedAction.Reset)
                return InventoryItemChangedArg.Reset(allItems: arg.AllItems?.Select(_selector).ToArray(),
                    newItems: arg.NewItems?.Select(_selector).ToArray(),
                    oldItems: arg.OldItems?.Select(_selector).ToArray());
            // An Id-only Remove keeps its Id and an Update keeps its converted old item; other
            // arguments keep Action and the converted Item.
            if (arg.Action == InventoryItemChangedAction.Remove && arg.Id.HasValue)
                return InventoryItemChangedArg.Remove<TResult>(arg.Id);
            if (arg.Action == InventoryItemChangedAction.Update && arg.OldItems != null)
                return InventoryItemChangedArg.Update(_selector(arg.Item), _selector(arg.OldItems.First()));
            // Add, Remove with an item, and Update without a previous item keep their Action and
            // get the converted Item.
            return new InventoryItemChangedArg<TResult>(arg.Action, _selector(arg.Item));
        }

        /// <summary>
        /// バケット中の全てのキーの列挙を取得する。
        /// </summary>
        public IEnumerable<Identity> Keys => Items.Select(item => item.Id);
    }
}
