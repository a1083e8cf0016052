/*
 * Keeps a bounded, filtered and sorted view of a source inventory in its own DictionaryInventory.
 * Source changes only mark the view dirty. Flush recomputes the selection, removes entries that
 * are no longer selected and applies an Update for each selected item, and those changes reach
 * subscribers through the inner inventory's Changed. Flush runs once in the constructor and must
 * be called again to bring later source changes into the view. Dispose ends the subscription to
 * the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio.Inventories
{
    /// <summary>
    /// 限定リストの各パラメータ。
    /// </summary>
    public class LimitOption<T> where T : IIdentifiable
    {
        /// <summary>
        /// 限定リストに表示できる最大数
        /// </summary>
        public int MaxCount { get; }
        /// <summary>
        /// アイテムの比較方法
        /// </summary>
        public IComparer<T> Comparer { get; }
        /// <summary>
        /// 表示可否フィルタ
        /// </summary>
        public Func<T, bool> Predicator { get; }

        public LimitOption(int maxCount, IComparer<T> comparer, Func<T, bool> predicator)
        {
            MaxCount = maxCount;
            Comparer = comparer;
            Predicator = predicator;
        }
    }

    /// <summary>
    /// 状態変更情報追加可能なListの上限付きラッパー。
    /// MEMO: 追加、削除は常時100要素ほどのList前提で全指定のキャストや処理を行っているため
    /// 　　　多数のアイテムを扱う場合は要望者か担当者に要相談。
    /// </summary>
    /// <typeparam name="T">要素の型。</typeparam>
    public class LimitedNotifyItemChangedInventory<T>
        : INotifyItemChangedInventory<T>, IDisposable
        where T : IIdentifiable
    {
        /// <summary>
        /// Holds the current selection; its lookups, Items and Changed are what this class exposes.
        /// </summary>
        private readonly DictionaryInventory<T> _limited;
        readonly INotifyItemChangedInventory<T> _source;
        private readonly int _maxCount;
        private readonly LimitOption<T> _limitOption;
        private System.IDisposable _subscribeChanged;
        /// <summary>
        /// Sized to the constructor's maxCount. It collects stale items first, so that removals are
        /// applied only after the enumeration of _limited.Items has finished.
        /// </summary>
        private readonly T[] _removingBuffer;
        private bool _dirty;

        public LimitedNotifyItemChangedInventory(INotifyItemChangedInventory<T> source, int maxCount, LimitOption<T> limitOption)
        {
            _limited = new DictionaryInventory<T>(synchronized: false);
            _source = source;
            _maxCount = maxCount;
            _limitOption = limitOption;
            _removingBuffer = new T[_maxCount];
            // Starting dirty makes the Flush call below fill the view from the source.
            _dirty = true;
            _subscribeChanged = source.Changed.Subscribe(_ => _dirty = true);
            Flush();
        }

        public void Flush()
        {
            // Without a source change since the last Flush, nothing is recomputed or raised.
            if (!_dirty) return;
            _dirty = false;
            // The constructor's maxCount is used here, not LimitOption.MaxCount. For example, five
            // source items, four passing the predicate and a maxCount of 3 give the three lowest
            // by Comparer. ToDictionary throws if two selected items share an Id.
            var allItems = _source.Items.Where(_limitOption.Predicator).OrderBy(x => x, _limitOption.Comparer).Take(_maxCount).ToDictionary(x => x.Id, x => x);
            var removingCount = 0;
            foreach (var item in _limited.Items.Where(x => !allItems.ContainsKey(x.Id)))
            {
                _removingBuffer[removingCount++] = item;
            }
            // Slots past this flush's removals are reset, so the buffer holds no items from
            // earlier flushes.
            for (var i = removingCount; i < _maxCount; i++)
            {
                _removingBuffer[i] = default(T);
            }
            for (var i = 0; i < removingCount; i++)
            {
                _limited.Change(InventoryItemChangedArg.Remove(_removingBuffer[i]), deferred: false);
            }
            foreach (var item in allItems.Values)
            {
                // Each selected item is sent as an Update, whether it is new to the view or was
                // already there.
                _limited.Change(InventoryItemChangedArg.Update(item), deferred: false);
            }
        }

        private bool Contains(Identity id) => _limited.GetItem(id) != null;

        /// <summary>
        /// アイテムの状態変更イベントを取得する。
        /// </summary>
        public IObservable<IInventoryItemChangedArg<T>> Changed => _limited.Changed;

        /// <summary>
        /// バケット中の全てのアイテムの列挙を取得する。
        /// </summary>
        public IEnumerable<T> Items => _limited.Items;

        /// <summary>
        /// バケット中の全てのキーの列挙を取得する。
        /// </summary>
        public IEnumerable<Identity> Keys => _limited.Keys;

        /// <summary>
        /// Primary Keyのプロパティの値を指定して要素を取得する。
        /// </summary>
        /// <param name="id">Primary Key</param> 
        /// <returns>要素</returns>
        public T GetItem(Identity id) => TryGetItem(id, out var item) ? item : default(T);

        /// <summary>
        /// Primary Keyのプロパティの値を指定して要素を取得する。
        /// 指定のItemが取得できたかのfunc:boolを返す。
        /// </summary>
        public bool TryGetItem(Identity id, out T item) => _limited.TryGetItem(id, out item);

        /// <summary>
        /// ソートオプションに対応するアイテムの列挙を取得する。
        /// </summary>
        public IEnumerable<T> GetItems(int sortType) => _limited.GetItems(sortType);

        /// <summary>
        /// Only the source subscription is released; the inner inventory keeps its items.
        /// </summary>
        public void Dispose() => _subscribeChanged.Dispose();
    }
}
