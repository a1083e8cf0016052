/*
 * Keeps a caller-owned IList in step with an inventory's Changed stream, after first clearing the
 * list and loading starting items. One core Bind hands each Add, Remove, Update and Reset to an
 * ObservableBinder and caps the list at binder.Max. The other core Bind keeps the list sorted by
 * descending order key, inserting by position and trimming to max. The remaining overloads only
 * supply defaults: the inventory's Items as starting items, Id as the order key on both sides, or
 * a ComparableComparer. Each returned IDisposable ends the subscription, and only the binder form
 * also disposes the list's elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using GeneratedCommon;
using WelneLio.Collections;
using WelneLio.ComponentModel.Inventories.Binders;
using WelneLio.Inventories;

namespace WelneLio.ComponentModel.Inventories
{
    public static class InventoryInteropExtensions
    {
        /// <summary>
        /// Each call builds a new InventoryAsObservable wrapper over the given inventory.
        /// </summary>
        public static InventoryAsObservable<T> AsObservableCollection<T>(this INotifyItemChangedInventory<T> inventory) where T : class, IIdentifiable
            => new InventoryAsObservable<T>(inventory);

        /// <summary>
        /// Seeds the list from the inventory's current Items before following its changes.
        /// </summary>
        public static IDisposable Bind<TSource, TTarget>(this IList<TTarget> collection, INotifyItemChangedInventory<TSource> inventory, ObservableBinder<TSource, TTarget> binder) where TSource : IIdentifiable
            => Bind(collection, inventory, inventory.Items, binder);

        /// <summary>
        /// Passes no starting items, so the list is cleared and holds only what binder.Select gives
        /// back for null, if that is non-null.
        /// </summary>
        public static IDisposable Bind<TSource, TTarget>(this IList<TTarget> collection, INotifyItemChanged<TSource> inventory, ObservableBinder<TSource, TTarget> binder) where TSource : IIdentifiable
            => Bind(collection, inventory, null, binder);

        public static IDisposable Bind<TSource, TTarget>(this IList<TTarget> collection, INotifyItemChanged<TSource> inventory, IEnumerable<TSource> initialItems,
            ObservableBinder<TSource, TTarget> binder) where TSource : IIdentifiable
        {
            // Existing contents are dropped first, so the list reflects only this binding.
            collection.Clear();
            var initial = binder.Select(initialItems);
            if (initial != null)
                collection.AddRange(initial);

            var disposable = inventory.Changed.Subscribe(args =>
            {
                switch (args.Action)
                {
                    case InventoryItemChangedAction.Add:
                        binder.AddOrUpdate(collection, args.Item);
                        // At most one entry is removed per Add, so the list stays within
                        // binder.Max only if it started within it.
                        if (collection.Count > binder.Max)
                            if (binder.RemoveFirst)
                                collection.RemoveAt(0);
                            else
                                collection.RemoveAt(collection.Count - 1);
                        break;
                    case InventoryItemChangedAction.Remove:
                        // Remove events may carry only an Id, so the binder is asked to remove by
                        // Id when no item is present.
                        if (args.Item != null)
                            binder.Remove(collection, args.Item);
                        else
                            binder.Remove(collection, args.Id);
                        break;
                    case InventoryItemChangedAction.Update:
                        binder.AddOrUpdate(collection, args.Item);
                        break;
                    case InventoryItemChangedAction.Reset:
                        binder.Reset(collection, args.AllItems);
                        break;
                }
            });

            // Runs when the returned disposable is disposed, after the subscription, and disposes
            // every list element that implements IDisposable; the list itself is not cleared.
            var bindDispose = Disposable.Create(() =>
            {
                foreach (var item in collection)
                {
                    (item as IDisposable)?.Dispose();
                }
                
            });

            return new CompositeDisposable(disposable, bindDispose);
        }

        /// <summary>
        /// The selector ignores the existing target, and a null comparer is replaced by
        /// ComparableComparer before reaching the core overload.
        /// </summary>
        public static IDisposable Bind<TSource, TTarget, TOrder>(this INotifyItemChangedInventory<TSource> inventory,
            IList<TTarget> collection, Func<TSource, TTarget> selector, Func<TSource, TOrder> sourceToOrderSelector,
            Func<TTarget, TOrder> targetToOrderSelector, IComparer<TOrder> comparer = null, int max = int.MaxValue,
            bool removeFirst = false)
            where TSource : IIdentifiable where TOrder : IComparable<TOrder>
            => Bind(inventory, inventory.Items, collection, (x, _) => selector(x), sourceToOrderSelector,
                targetToOrderSelector, comparer ?? default(ComparableComparer<TOrder>), max, removeFirst);

        public static IDisposable Bind<TSource, TTarget, TOrder>(this INotifyItemChanged<TSource> inventory,
            IEnumerable<TSource> initialItems, IList<TTarget> collection, Func<TSource, TTarget, TTarget> selector,
            Func<TSource, TOrder> sourceToOrderSelector, Func<TTarget, TOrder> targetToOrderSelector,
            int max = int.MaxValue, bool removeFirst = false)
            where TSource : IIdentifiable where TOrder : IComparable<TOrder>
            => Bind(inventory, initialItems, collection, selector, sourceToOrderSelector, targetToOrderSelector,
                default(ComparableComparer<TOrder>), max, removeFirst);

        public static IDisposable Bind<TSource, TTarget, TOrder>(this INotifyItemChanged<TSource> inventory,
            IEnumerable<TSource> initialItems, IList<TTarget> collection, Func<TSource, TTarget, TTarget> selector,
            Func<TSource, TOrder> sourceToOrderSelector, Func<TTarget, TOrder> targetToOrderSelector,
            IComparer<TOrder> comparer = null, int max = int.MaxValue, bool removeFirst = false) where TSource : IIdentifiable
        {
            collection.Clear();
            // With a null comparer, OrderByDescending uses the default comparer; the adding and
            // removing paths below call comparer directly, so they need a non-null one. With
            // removeFirst the last max items are kept, otherwise the first max.
            var ordered = initialItems?.OrderByDescending(sourceToOrderSelector, comparer);
            // The selector's second argument is always default(TTarget) here and on insert. For
            // keys 9, 5, 2 and max 2, removeFirst keeps [5, 2], otherwise [9, 5].
            var initial = (removeFirst ? ordered?.TakeLast(max) : ordered?.Take(max))?.Select(x => selector(x, default(TTarget)));
            if (initial != null)
                collection.AddRange(initial);

            var disposable = inventory.Changed.Subscribe(args =>
            {
                switch (args.Action)
                {
                    case InventoryItemChangedAction.Add:
                    {
                        var order = sourceToOrderSelector(args.Item);
                        var i = 0;

                        // Finds the first entry whose key is below the new one, so equal keys land
                        // after existing ones. For keys [9, 5, 2] and a new key of 5, the loop
                        // stops at i = 2, giving [9, 5, 5, 2].
                        for (var c = collection.Count; i < c; i++)
                            if (comparer.Compare(targetToOrderSelector(collection[i]), order) < 0)
                                break;

                        // With removeFirst, a full list with the new item ranking first would push
                        // it out again at once, so it is skipped.
                        if (removeFirst && i == 0 && collection.Count >= max) 
                            break;

                        // Example with max 3 and [9, 5, 2]: adding 7 gives [9, 7, 5, 2], then
                        // trims to [9, 7, 5], or to [7, 5, 2] with removeFirst.
                        collection.Insert(i, selector(args.Item, default(TTarget)));

                        // Trims back to max: the first entry with removeFirst, otherwise the last.
                        if (collection.Count > max)
                            collection.RemoveAt(removeFirst ? 0 : collection.Count - 1);

                        break;
                    }
                    case InventoryItemChangedAction.Remove:
                    case InventoryItemChangedAction.Update:
                    {
                        // An Update is a Remove of the old item followed by an Add of the new one.
                        var removed = args.OldItems != null ? args.OldItems.First() : args.Item;
                        // The entry is found by comparing order keys, so only the first entry
                        // whose key equals the removed item's key is removed; with no match,
                        // nothing is removed.
                        for (var i = 0; i < collection.Count; i++)
                        {
                            if (!comparer.Compare(targetToOrderSelector(collection[i]),
                                sourceToOrderSelector(removed)).Equals(0)) continue;
                            collection.RemoveAt(i);
                            break;
                        }
                        // For an Update, control jumps to the Add case, which inserts args.Item at
                        // its sorted position.
                        if (args.Action == InventoryItemChangedAction.Update)
                            goto case InventoryItemChangedAction.Add;
                        break;
                    }
                    case InventoryItemChangedAction.Reset:
                        // A Reset empties the list and adds nothing back, unlike the binder form,
                        // which passes AllItems on.
                        collection.Clear();
                        break;
                }
            });

            // Only the subscription is returned, so list elements are left undisposed.
            return disposable;
        }
        
        /// <summary>
        /// Ordering by Id on both sides sorts the list by descending Id and lets Remove and Update
        /// find entries by matching Id.
        /// </summary>
        public static IDisposable Bind<TSource, TTarget>(this INotifyItemChanged<TSource> inventory, IEnumerable<TSource> initialItems, IList<TTarget> collection,
            Func<TSource, TTarget> selector, IComparer<Identity> idComparer = null,
            int max = int.MaxValue, bool removeFirst = false)
            where TSource : IIdentifiable where TTarget : IIdentifiable
            => Bind(inventory, initialItems, collection, (x, _) => selector(x), x => x.Id, x => x.Id, idComparer ?? default(ComparableComparer<Identity>), max, removeFirst);

        /// <summary>
        /// The list holds the source items themselves, through an identity selector.
        /// </summary>
        public static IDisposable Bind<TSource>(this INotifyItemChanged<TSource> inventory, IEnumerable<TSource> initialItems,
            IList<TSource> collection, IComparer<Identity> idComparer = null,
            int max = int.MaxValue, bool removeFirst = false) where TSource : IIdentifiable
            => Bind(inventory, initialItems, collection, x => x, idComparer, max, removeFirst);
        
        
        /// <summary>
        /// A null idComparer is passed on unchanged and replaced with ComparableComparer by the
        /// overload it calls.
        /// </summary>
        public static IDisposable Bind<TSource, TTarget>(this INotifyItemChangedInventory<TSource> inventory,
            IList<TTarget> collection, Func<TSource, TTarget> selector, IComparer<Identity> idComparer = null,
            int max = int.MaxValue, bool removeFirst = false)
            where TSource : IIdentifiable where TTarget : IIdentifiable
            => Bind(inventory, collection, selector, x => x.Id, x => x.Id, idComparer, max, removeFirst);

        public static IDisposable Bind<TSource, TTarget>(this INotifyItemChangedInventory<TSource> inventory,
            IList<TTarget> collection, Func<TSource, TTarget, TTarget> selector, IComparer<Identity> idComparer = null,
            int max = int.MaxValue, bool removeFirst = false)
            where TSource : IIdentifiable where TTarget : IIdentifiable
            => Bind(inventory, inventory.Items, collection, selector, x => x.Id, x => x.Id, idComparer ?? default(ComparableComparer<Identity>), max, removeFirst);

        /// <summary>
        /// Same as above with source items stored directly.
        /// </summary>
        public static IDisposable Bind<TSource>(this INotifyItemChangedInventory<TSource> inventory,
            IList<TSource> collection, IComparer<Identity> idComparer = null, int max = int.MaxValue,
            bool removeFirst = false)
            where TSource : IIdentifiable
            => Bind(inventory, collection, x => x, idComparer, max, removeFirst);
    }
}
