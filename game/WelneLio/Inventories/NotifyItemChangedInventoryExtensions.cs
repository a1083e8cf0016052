/*
 * Rx-style operators over inventory change streams. They filter, map, limit and narrow the type of
 * whole inventories, and they build observables that reduce each change arg to the items added,
 * updated, removed or current, or to a bare count-changed signal. Each observable is built with
 * Observable.Create, so every subscriber gets its own subscription to the source's Changed, and
 * disposing it ends that subscription. Reset args are unpacked through their AllItems, NewItems
 * and OldItems lists, while other actions use the arg's single Item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace WelneLio.Inventories
{
    public static class NotifyItemChangedInventoryExtensions
    {
        public static INotifyItemChangedInventory<T> Where<T>(this INotifyItemChangedInventory<T> source, Func<T,bool> predicate) where T : IIdentifiable
        {
            return new FilteredInventory<T>(source, predicate);
        }


        /// <summary>
        /// Reduces a single-item stream to the item now held. Add and Update give the arg's item,
        /// and Remove gives default. A Reset gives the first of AllItems, or default when AllItems
        /// is null or empty. Any other action emits nothing.
        /// </summary>
        public static IObservable<TItem> ItemChanged<TItem>(this INotifyItemChanged<TItem> item)
        {
            return Observable.Create<TItem>(e => item.Changed.Subscribe(arg =>
            {
                switch (arg.Action)
                {
                    case InventoryItemChangedAction.Add:
                        e.OnNext(arg.Item);
                        break;
                    case InventoryItemChangedAction.Remove:
                        e.OnNext(default(TItem));
                        break;
                    case InventoryItemChangedAction.Update:
                        e.OnNext(arg.Item);
                        break;
                    case InventoryItemChangedAction.Reset:
                        if (arg.AllItems != null)
                            e.OnNext(arg.AllItems.FirstOrDefault());
                        else
                            e.OnNext(default(TItem));
                        break;
                    default:
                        break;
                }
            }));
        }



        /// <summary>
        /// A Reset emits every item in AllItems, so a Reset of 5 items yields 5 notifications. Any
        /// other action except Remove, such as Add or Update, emits its single item.
        /// </summary>
        public static IObservable<TItem> ItemUpdated<TItem>(this INotifyItemChangedInventory<TItem> inventory) where TItem : IIdentifiable
        {
            return Observable.Create<TItem>(e => inventory.Changed.Subscribe(arg =>
            {
                if (arg.Action == InventoryItemChangedAction.Reset)
                {
                    if (arg.AllItems != null)
                        foreach (var item in arg.AllItems)
                            e.OnNext(item);
                }
                else if (arg.Action != InventoryItemChangedAction.Remove)
                    e.OnNext(arg.Item);
            }));
        }

        public static IObservable<TItem> ItemUpdated<TItem>(this INotifyItemChangedItem<TItem> item)
        {
            return Observable.Create<TItem>(e => item.Changed.Subscribe(arg =>
            {
                // A non-empty Reset emits the holder's current Item rather than an entry from the
                // arg; an empty or null AllItems emits nothing.
                if (arg.Action == InventoryItemChangedAction.Reset)
                {
                    if (arg.AllItems != null)
                    {
                        if (arg.AllItems.Any())
                            e.OnNext(item.Item);
                    }
                }
                else if (arg.Action != InventoryItemChangedAction.Remove)
                    e.OnNext(arg.Item);
            }));
        }

        public static IObservable<IIdentifiable> ItemRemoved<TItem>(this INotifyItemChangedInventory<TItem> inventory) where TItem : IIdentifiable
        {
            return Observable.Create<IIdentifiable>(e => inventory.Changed.Subscribe(arg =>
            {
                // A Reset reports each dropped item from OldItems.
                if (arg.Action == InventoryItemChangedAction.Reset && arg.OldItems != null)
                {
                    foreach (var item in arg.OldItems)
                        e.OnNext(item);
                }
                else if (arg.Action == InventoryItemChangedAction.Remove)
                    e.OnNext(arg.Id.HasValue ? new Identifiable(arg.Id) : (IIdentifiable)arg.Item);
            }));
        }

        /// <summary>
        /// For a single item, a Reset emits only the first entry of OldItems and ignores the rest.
        /// </summary>
        public static IObservable<TItem> ItemRemoved<TItem>(this INotifyItemChangedItem<TItem> item)
        {
            return Observable.Create<TItem>(e => item.Changed.Subscribe(arg =>
            {
                if (arg.Action == InventoryItemChangedAction.Reset)
                {
                    if (arg.OldItems != null)
                    {
                        if (arg.OldItems.Any())
                            e.OnNext(arg.OldItems.First());
                    }
                }
                else if (arg.Action == InventoryItemChangedAction.Remove)
                    e.OnNext(arg.Item);
            }));
        }

        /// <summary>
        /// A Reset emits each item in NewItems; outside a Reset, only Add emits.
        /// </summary>
        public static IObservable<TItem> ItemAdded<TItem>(this INotifyItemChangedInventory<TItem> inventory) where TItem : IIdentifiable
        {
            return Observable.Create<TItem>(e => inventory.Changed.Subscribe(arg =>
            {
                if (arg.Action == InventoryItemChangedAction.Reset)
                {
                    if (arg.NewItems != null)
                        foreach (var item in arg.NewItems)
                            e.OnNext(item);
                }
                else if (arg.Action == InventoryItemChangedAction.Add)
                    e.OnNext(arg.Item);
            }));
        }

        public static IObservable<Null> CountChanged<TItem>(this INotifyItemChangedInventory<TItem> inventory) where TItem : IIdentifiable
        {
            return Observable.Create<Null>(e => inventory.Changed.Subscribe(arg =>
            {
                // A Reset that leaves AllItems null and drops at least one old item is treated as
                // a clear and always signals.
                if (arg.Action == InventoryItemChangedAction.Reset)
                {
                    if (arg.AllItems == null && arg.OldItems != null && arg.OldItems.Any())
                    {
                        e.OnNext(null);
                        return;
                    }
                    // Otherwise a Reset signals only when the count changed, that is when NewItems
                    // (added) and OldItems (dropped) differ in count; null counts as zero.
                    if ((arg.NewItems?.Count() ?? 0) != (arg.OldItems?.Count() ?? 0))
                    {
                        e.OnNext(null);
                    }
                }
                else if (arg.Action != InventoryItemChangedAction.Update)
                {
                    e.OnNext(null);
                }
            }));
        }

        /// <summary>
        /// Follows the same rules as the inventory overload, applied to any change stream.
        /// </summary>
        public static IObservable<TItem> ItemAdded<TItem>(this INotifyItemChanged<TItem> inventory) where TItem : IIdentifiable
        {
            return Observable.Create<TItem>(e => inventory.Changed.Subscribe(arg =>
            {
                if (arg.Action == InventoryItemChangedAction.Reset)
                {
                    if (arg.NewItems != null)
                        foreach (var item in arg.NewItems)
                            e.OnNext(item);
                }
                else if (arg.Action == InventoryItemChangedAction.Add)
                    e.OnNext(arg.Item);
            }));
        }
        public static LimitedNotifyItemChangedInventory<T> Limit<T>(this INotifyItemChangedInventory<T> source,
            int maxCount, LimitOption<T> limitOption) where T : IIdentifiable
        {
            return new LimitedNotifyItemChangedInventory<T>(source, maxCount, limitOption);
        }


        public static INotifyItemChangedInventory<TResult> Select<TSource, TResult>(
            this INotifyItemChangedInventory<TSource> source,
            Func<TSource, TResult> selector)
            where TSource : IIdentifiable
            where TResult : IIdentifiable
        {
            return new MappedInventory<TSource, TResult>(source, selector);
        }

        /// <summary>
        /// Narrows an inventory to items of type TResult. Each item is mapped with an as cast, so
        /// items of other types become null, and Where then drops them. Given items of TResult and
        /// of a sibling type, only the TResult ones remain.
        /// </summary>
        public static INotifyItemChangedInventory<TResult> OfType<TSource,TResult>(
            this INotifyItemChangedInventory<TSource> source)
            where TSource : class, IIdentifiable
            where TResult : class, TSource
        {
            return source
                .Select(x=> x as TResult)
                .Where(x => x != null);
        }
    }
}
