/*
 * Wraps a single item, taken from an inventory or from other holders, as a value that can be read
 * and observed. Each InventoryItemHolder<T> receives a function that fetches the current item,
 * plus an update stream and a removal stream. The static helpers build these from a predicate, an
 * Id, a list of Ids, or from other holders through Merge, Select and CachedSelect. The holder
 * turns the two streams into Update and Remove change arguments and caches the last item it saw.
 * ItemHolder<T> instead owns its item: Change applies add, remove, update or reset, then raises
 * the resulting argument at once or on disposal of a returned handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace WelneLio.Inventories
{
    /// <summary>
    /// ItemHolder用のstatic helper。
    /// </summary>
    public static class InventoryItemHolder
    {
        /// <summary>
        /// Wraps a predicate so that the Id of the first item it accepted is kept. Removal events
        /// are then matched against that Id, not against the predicate, because a removal may carry
        /// only an Id.
        /// </summary>
        private class HookedPredicate<T>
            where T : IIdentifiable
        {
            private readonly Func<T, bool> _predicate;

            public HookedPredicate(Func<T, bool> predicate)
            {
                _predicate = predicate;
            }

            /// <summary>
            /// Stays at its default, with no value, until Check first accepts an item.
            /// </summary>
            public Identity Id { get; private set; }

            public bool Check(T x)
            {
                // Once an item has matched, only that item's Id can pass, so the holder stays on
                // it when another item later passes the predicate.
                var c = _predicate(x) && (!Id.HasValue || Id == x.Id);
                // Assigned on every accepted item; after the first match it is always the same Id.
                if (c) Id = x.Id;
                return c;
            }

            /// <summary>
            /// Until some item has matched, no removal passes, whatever its Id.
            /// </summary>
            public bool IdCheck(Identity id) => Id.HasValue && Id == id;
        }

        /// <summary>
        /// 条件を満たすEntityのHolderを取得する。
        /// 条件は最初にヒットしたもので固定される。
        /// </summary>
        /// <typeparam name="T">Entityの型。</typeparam>
        /// <param name="inventory">対象バケット。</param>
        /// <param name="predicate">判定条件。</param>
        public static InventoryItemHolder<T> GetItemHolder<T>(this INotifyItemChangedInventory<T> inventory, Func<T, bool> predicate)
            where T : IIdentifiable
        {
            // The holder constructor runs the initial lookup at once, so an item already in the
            // inventory fixes the Id before any event arrives.
            var hooked = new HookedPredicate<T>(predicate);
            // The initial lookup and the Update stream both go through hooked.Check, so whichever
            // matches first fixes the Id that removals are matched against.
            return new InventoryItemHolder<T>(
                () => inventory.Items.Where(hooked.Check).FirstOrDefault(),
                inventory.ItemUpdated().Where(hooked.Check),
                inventory.ItemRemoved().Where(x => hooked.IdCheck(x.Id))
                );
        }

        /// <summary>
        /// 条件を満たすEntityのHolderを取得する。
        /// 条件は最初にヒットしたもので固定される。
        /// </summary>
        /// <typeparam name="T1">Entityの型。</typeparam>
        /// <typeparam name="T2">HolderのEntity変換後の型。</typeparam>
        /// <param name="inventory">対象バケット。</param>
        /// <param name="predicate">判定条件。</param>
        /// <param name="selector">Entityの型変換ファンクタ。</param>
        public static InventoryItemHolder<T2> GetItemHolder<T1, T2>(this INotifyItemChangedInventory<T1> inventory, Func<T1, bool> predicate, Func<T1, T2> selector)
            where T1 : IIdentifiable
        {
            // The check runs on the source items before the selector, so the Id is taken from T1.
            // The removal stream is not passed through the selector because it only needs the Id.
            var hooked = new HookedPredicate<T1>(predicate);
            return new InventoryItemHolder<T2>(
               () => inventory.Items.Where(hooked.Check).Select(selector).FirstOrDefault(),
               inventory.ItemUpdated().Where(hooked.Check).Select(selector),
               inventory.ItemRemoved().Where(x => hooked.IdCheck(x.Id))
               );
        }

        /// <summary>
        /// 指定のIdのEntityを確保するHolderを生成する。
        /// Entityは状態変化を監視したもの。
        /// </summary>
        public static InventoryItemHolder<T> GetItemHolder<T>(this INotifyItemChangedInventory<T> inventory, Identity id)
            where T : IIdentifiable
            => new InventoryItemHolder<T>(
                () => inventory.GetItem(id),
                inventory.ItemUpdated().Where(x => x.Id == id),
                inventory.ItemRemoved().Where(x => x.Id == id)
                );

        /// <summary>
        /// 指定のIdのEntityを確保するHolderを生成する。
        /// Entityは状態変化を監視したもの。
        /// </summary>
        public static InventoryItemHolder<T> GetItemHolder<T>(this INotifyItemChangedInventory<T> inventory, int? id)
            where T : IIdentifiable
            => id.HasValue ? inventory.GetItemHolder(id.ToIdentity()) : null;

        /// <summary>
        /// 指定のIdのEntityを確保するHolderを生成する。
        /// Entityは状態変化を監視したもの。
        /// </summary>
        public static InventoryItemHolder<T> GetItemHolder<T>(this INotifyItemChangedInventory<T> inventory, long? id)
            where T : IIdentifiable
            => id.HasValue ? inventory.GetItemHolder(id.ToIdentity()) : null;

        /// <summary>
        /// 指定のIdのEntityを確保するHolderを生成する。
        /// Entityは状態変化を監視したもの。
        /// </summary>
        public static InventoryItemHolder<T> GetItemHolder<T>(this INotifyItemChangedInventory<T> inventory, T item)
            where T : IIdentifiable
            => inventory.GetItemHolder(item.Id);

        /// <summary>
        /// Inventoryの持つアイテム全てのHolderを生成する。
        /// </summary>
        public static IEnumerable<InventoryItemHolder<T>> GetItemHolders<T>(this INotifyItemChangedInventory<T> inventory)
            where T : IIdentifiable
            => inventory.Items.Select(item => inventory.GetItemHolder(item));

        /// <summary>
        /// 即値Entityを保持するHolderを生成する。
        /// 変更は通知されないが、TryGetItemのみの参照のため、null安全を保持できる。
        /// </summary>
        public static InventoryItemHolder<T> GetItemHolder<T>(this T item)
            => new InventoryItemHolder<T>(() => item, null);

        /// <summary>
        /// Id配列に対応するEntityのHolderの配列を生成する。
        /// null値にはnull要素を割り当てる。
        /// </summary>
        public static IList<InventoryItemHolder<T>> GetItemHolders<T>(this INotifyItemChangedInventory<T> inventory, Identity[] ids) where T : IIdentifiable
        {
            // A null array gives an empty result, not null.
            var count = (ids?.Length ?? 0);
            var ret = new InventoryItemHolder<T>[count];
            for (int i = 0; i < count; i++)
            {
                var id = ids[i];
                // An entry with no value gets a holder around default(T), built with no update
                // stream, so it never raises changes.
                ret[i] = id.HasValue ? inventory.GetItemHolder(id) : GetItemHolder(default(T));
            }
            return ret;
        }

        /// <summary>
        /// Builds an Identity from each element in order. A null list gives null, which the array
        /// overload turns into an empty result.
        /// </summary>
        private static Identity[] ToIdentityArray<T>(this IList<T> items)
        {
            if (items == null)
                return null;
            var ret = new Identity[items.Count];
            for (int i = 0; i < items.Count; i++)
            {
                ret[i] = new Identity(items[i]);
            }
            return ret;
        }

        /// <summary>
        /// Id配列に対応するEntityのHolderの配列を生成する。
        /// null値にはnull要素を割り当てる。
        /// </summary>
        public static IList<InventoryItemHolder<T>> GetItemHolders<T>(this INotifyItemChangedInventory<T> inventory, IList<int> ids) where T : IIdentifiable
            => inventory.GetItemHolders(ids.ToIdentityArray());

        /// <summary>
        /// Id配列に対応するEntityのHolderの配列を生成する。
        /// null値にはnull要素を割り当てる。
        /// </summary>
        public static IList<InventoryItemHolder<T>> GetItemHolders<T>(this INotifyItemChangedInventory<T> inventory, IList<long> ids) where T : IIdentifiable
            => inventory.GetItemHolders(ids.ToIdentityArray());

        /// <summary>
        /// Id配列に対応するEntityのHolderの配列を生成する。
        /// null値にはnull要素を割り当てる。
        /// </summary>
        public static IList<InventoryItemHolder<T>> GetItemHolders<T>(this INotifyItemChangedInventory<T> inventory, IList<int?> ids) where T : IIdentifiable
            => inventory.GetItemHolders(ids.ToIdentityArray());

        /// <summary>
        /// Id配列に対応するEntityのHolderの配列を生成する。
        /// null値にはnull要素を割り当てる。
        /// </summary>
        public static IList<InventoryItemHolder<T>> GetItemHolders<T>(this INotifyItemChangedInventory<T> inventory, IList<long?> ids) where T : IIdentifiable
            => inventory.GetItemHolders(ids.ToIdentityArray());

        /// <summary>
        /// ２つの状態変更可能アイテムからDerive Itemを生成する。
        /// </summary>
        /// <param name="selector">Entityの変換する処理。</param>
        /// <typeparam name="T1">Entityの型。</typeparam>
        /// <typeparam name="T2">Entityの型。</typeparam>
        public static InventoryItemHolder<TResult> Merge<T1, T2, TResult>(this INotifyItemChangedItem<T1> source1, INotifyItemChangedItem<T2> source2, Func<T1, T2, TResult> selector)
            => new InventoryItemHolder<TResult>(
                () => selector(source1.Item, source2.Item),
                Observable.Create<TResult>(list =>
                {
                    // Each source's change recomputes the result from the changed item and the
                    // other source's current Item. Disposing the subscription disposes both inner
                    // subscriptions.
                    var comp = new CompositeDisposable();
                    comp.Add(source1.Changed.Subscribe(x => list.OnNext(selector(x.Item, source2.Item))));
                    comp.Add(source2.Changed.Subscribe(x => list.OnNext(selector(source1.Item, x.Item))));
                    return comp;
                }));

        /// <summary>
        /// 状態変更可能アイテムを変更検査などを行い状態変更を通知する任意の型のItemに変換する。
        /// </summary>
        /// <param name="getCurrent">アイテム取得。</param>
        /// <typeparam name="TResult">Entityの型。</typeparam>
        public static InventoryItemHolder<TResult> GetItemHolder<T, TResult>(this INotifyItemChangedInventory<T> inventory, Func<TResult> getCurrent)
            where T : IIdentifiable
            => new InventoryItemHolder<TResult>(getCurrent, inventory.Changed.Select(_ => getCurrent()));

        /// <summary>
        /// 状態変更可能アイテムを変更検査などを行い状態変更を通知する任意の型のItemに変換する。
        /// </summary>
        /// <param name="getCurrent">アイテム取得。</param>
        /// <typeparam name="TResult">Entityの型。</typeparam>
        public static InventoryItemHolder<TResult> GetItemHolder<T, TResult>(this INotifyItemChangedItem<T> item, Func<TResult> getCurrent)
            => new InventoryItemHolder<TResult>(getCurrent, item.ItemUpdated().Select(_ => getCurrent.Invoke()), item.ItemRemoved().Select(x => x as IIdentifiable));


        /// <summary>
        /// Entityの型を変換する。
        /// </summary>
        /// <typeparam name="T">Entityの型。</typeparam>
        public static InventoryItemHolder<TResult> Select<T, TResult>(this INotifyItemChangedItem<T> item, Func<T, TResult> selector)
        {
            // The selector is reapplied to the source item on every read. Updates are mapped with
            // the same selector, and removals pass through as IIdentifiable.
            Func<TResult> getCurrent = () => selector(item.Item);
            return new InventoryItemHolder<TResult>(getCurrent, item.ItemUpdated().Select(selector), item.ItemRemoved().Select(x => x as IIdentifiable));
        }

        /// <summary>
        /// 状態変更可能アイテムを変更検査などを行い状態変更を通知する任意の型のItemに変換する。監視が発生するたびにItemをキャッシュしプロパティの変更検査を行う。
        /// </summary>
        /// <typeparam name="T">Entityの型。</typeparam>
        public static InventoryItemHolder<TResult> CachedSelect<T, TResult>(this INotifyItemChangedItem<T> item, Func<T, TResult> selector)
        {
            // prev and selected are captured by the getter and shared across all reads. The
            // selector runs again only when the current item differs from prev by Equals, or when
            // prev is null. For example, two reads that return an equal item run the selector
            // once. The update stream maps with the selector directly and does not use this cache.
            T prev = item.Item;
            TResult selected = selector(prev);
            Func<TResult> getCurrent = () =>
            {
                var curr = item.Item;
                if (prev != null && prev.Equals(curr))
                {
                    return selected;
                }
                prev = curr;
                selected = selector(curr);
                return selected;
            };
            return new InventoryItemHolder<TResult>(getCurrent, item.ItemUpdated().Select(selector), item.ItemRemoved().Select(x => x as IIdentifiable));
        }
    }

    /// <summary>
    /// 状態変更可能なアイテムの監視クラス。
    /// </summary>
    public class InventoryItemHolder<T>
        : INotifyItemChangedItem<T>
    {
        /// <summary>
        /// Called once in the constructor and again on every read of Item.
        /// </summary>
        private readonly Func<T> _getCurrent;
        /// <summary>
        /// Written by the constructor, by Item and by the update handler. It is read only when a
        /// removal arrives, to report which item went away.
        /// </summary>
        private T _cache;
        private readonly IObservable<T> _sourceUpdated;
        private readonly IObservable<IIdentifiable> _removed;

        internal InventoryItemHolder(Func<T> getCurrent, IObservable<T> sourceUpdated, IObservable<IIdentifiable> removed = null)
        {
            _getCurrent = getCurrent;
            // The current item is fetched during construction, so any side effects of getCurrent,
            // such as fixing a HookedPredicate's Id, happen here.
            _cache = _getCurrent();
            _sourceUpdated = sourceUpdated ?? Observable.Empty<T>();
            _removed = removed ?? Observable.Empty<IIdentifiable>();
            // The null test is on the parameter, not the field. A holder built without an update
            // stream never raises anything, even if it has a removal stream. Each subscription to
            // Changed subscribes both inner streams anew.
            Changed = sourceUpdated != null ? Observable.Create<IInventoryItemChangedArg<T>>(handler =>
            {
                var comp = new CompositeDisposable();
                comp.Add(_sourceUpdated.Subscribe(x =>
                {
                    _cache = x;
                    handler.OnNext(InventoryItemChangedArg.Update(x));
                }));
                comp.Add(_removed.Subscribe(x =>
                {
                    // The removal carries the last cached item, and the cache is cleared after it
                    // is read.
                    var cache = _cache;
                    _cache = default(T);
                    handler.OnNext(InventoryItemChangedArg.Remove(cache));
                }));
                return comp;
            }) : Observable.Empty<IInventoryItemChangedArg<T>>();
        }

        /// <summary>
        /// 状態の変更の通知先。
        /// </summary>
        public IObservable<IInventoryItemChangedArg<T>> Changed { get; }

        /// <summary>
        /// 保持するアイテムを取得する。
        /// </summary>
        public T Item
        {
            get
            {
                T curr;
                // Every read fetches a fresh value and refreshes the cache, so a later removal
                // reports the most recently read item.
                _cache = curr = _getCurrent();
                return curr;
            }
        }
    }

    /// <summary>
    /// Sourceのないアイテムの状態変更の可能性を持つアイテム。
    /// </summary>
    public class ItemHolder<T>
        : INotifyItemChangedItem<T>, IChangeable<T>
    {
        /// <summary>
        /// Captures the SynchronizationContext current at construction, which may be null. Passing
        /// false leaves it null, so changes are always raised on the calling thread.
        /// </summary>
        public ItemHolder(bool synchronized = true)
        {
            if (synchronized)
                _sync = System.Threading.SynchronizationContext.Current;
        }

        public ItemHolder(T item, bool synchronized = true)
            : this(synchronized)
        {
            // Assigned directly, so the initial item raises no change.
            Item = item;
        }

        public T Item { get; private set; }

        /// <summary>
        /// Subscribers of Changed receive every argument that OnChanged forwards.
        /// </summary>
        private System.Reactive.Subjects.Subject<IInventoryItemChangedArg<T>> _Changed =
            new System.Reactive.Subjects.Subject<IInventoryItemChangedArg<T>>();

        System.Threading.SynchronizationContext _sync;
        System.Collections.Generic.IEqualityComparer<T> _updateChecker;

        public IObservable<IInventoryItemChangedArg<T>> Changed => _Changed;

        void OnChanged(IInventoryItemChangedArg<T> arg)
        {
            if (arg == null)
                return;

            // From a context other than the captured one, the argument is posted and delivered
            // asynchronously. Otherwise it is raised synchronously before OnChanged returns.
            if (_sync != null && _sync != System.Threading.SynchronizationContext.Current)
                _sync.Post(x => _Changed.OnNext((IInventoryItemChangedArg<T>)x), arg);
            else
                _Changed.OnNext(arg);
        }

        /// <summary>
        /// Used only by the Update and Reset branches of Change. Setting null turns the equality
        /// skip off.
        /// </summary>
        public void SetUpdateChecker(System.Collections.Generic.IEqualityComparer<T> comparer)
        {
            _updateChecker = comparer;
        }

        /// <summary>
        /// Applies the change to the held item, then raises it now or, when deferred, on Dispose of
        /// the returned handle. Update and Reset carry the previous item; one that the update
        /// checker finds equal to the held item returns ActionDisposable.Null and raises nothing.
        /// </summary>
        public GeneratedCommon.Common.ActionDisposable Change(IInventoryItemChangedArg<T> arg, bool deferred)
        {
            // The previous item is read before the switch so that Remove, Update and Reset can
            // report it.
            var old = Item;
            switch (arg.Action)
            {
                case InventoryItemChangedAction.Add:
                    Item = arg.Item;
                    break;
                case InventoryItemChangedAction.Remove:
                    Item = default(T);
                    // The incoming argument is replaced so that the notification carries the
                    // removed item, even when the caller removed by Id.
                    arg = InventoryItemChangedArg.Remove(old);
                    break;
                case InventoryItemChangedAction.Update:
                    // For example, with a comparer that compares Ids, an update carrying an item
                    // with the same Id as the held one changes nothing and raises nothing.
                    if (_updateChecker != null && _updateChecker.Equals(arg.Item, old))
                        return GeneratedCommon.Common.ActionDisposable.Null;
                    Item = arg.Item;
                    arg = InventoryItemChangedArg.Update(arg.Item, old);
                    break;
                case InventoryItemChangedAction.Reset:
                {
                    // A null or empty AllItems clears the holder.
                    var item = arg.AllItems != null ? arg.AllItems.FirstOrDefault() : default(T);
                    // The checker compares the first item of AllItems, or default when the
                    // sequence is null or empty, against the held item.
                    if (_updateChecker != null && _updateChecker.Equals(item, old))
                        return GeneratedCommon.Common.ActionDisposable.Null;
                    Item = item;
                    // AllItems is passed as both the all-items and the new-items sequence, and the
                    // previous item becomes the single OldItems entry, so GetOldItem can find it
                    // by Id.
                    arg = InventoryItemChangedArg.Reset(arg.AllItems, arg.AllItems, new[] { old });
                    break;
                }
            }

            // In both modes the held item has already changed; deferral only delays the
            // notification until the returned handle is disposed.
            if (deferred == false)
            {
                OnChanged(arg);
                return GeneratedCommon.Common.ActionDisposable.Null;
            }
            return new GeneratedCommon.Common.ActionDisposable(() => OnChanged(arg));
        }
    }
}
