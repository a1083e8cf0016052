/*
 * Presents a read-only view of another inventory holding only the items that satisfy a predicate;
 * it stores nothing, so every read filters the source again. Changed re-publishes the source's
 * events after dropping those that touch no matching item and narrowing the rest. Reset item lists
 * are filtered, and an Update whose item crosses the predicate becomes a Remove or an Add, so
 * subscribers see items leave or enter the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace WelneLio.Inventories
{
    class FilteredInventory<T> : INotifyItemChangedInventory<T>, ISortableInventory<T>
        where T : IIdentifiable
    {
        private readonly INotifyItemChangedInventory<T> _source;
        private readonly Func<T, bool> _predicate;

        public FilteredInventory(INotifyItemChangedInventory<T> source, Func<T, bool> predicate)
        {
            _source = source;
            _predicate = predicate;
        }

        public IEnumerable<Identity> Keys => _source.Items.Where(_predicate).Select(x=>x.Id);

        /// <summary>
        /// Sorting is delegated to the source, and filtering afterwards keeps the sorted order.
        /// </summary>
        public IEnumerable<T> GetItems(int sortType) => _source.GetItems(sortType).Where(_predicate);

        public IEnumerable<T> Items => _source.Items.Where(_predicate);

        public T GetItem(Identity id) => TryGetItem(id, out var item) ? item : default(T) ;

        public bool TryGetItem(Identity id, out T item)
        {
            if(_source.TryGetItem(id, out item) == false) return false;

            var pred = _predicate(item);
            // An item that exists but fails the predicate is reported as absent, and item is reset
            // to default so the hidden item is not handed out.
            if(pred == false) item = default(T);

            return pred;
        }

        /// <summary>
        /// Each read of Changed builds a new pipeline over the source, and each subscription runs
        /// the predicate on every source event.
        /// </summary>
        public IObservable<IInventoryItemChangedArg<T>> Changed => _source.Changed
            .Where(arg =>
            {
                bool relativeChanged = false;

                if(arg.Action == InventoryItemChangedAction.Reset)
                {
                    // A Reset passes when any current or dropped item matches; NewItems is not
                    // checked here.
                    if(arg.AllItems != null)
                    {
                        foreach(var item in arg.AllItems)
                        {
                            relativeChanged |= _predicate(item);
                        }
                    }

                    if(arg.OldItems != null)
                    {
                        foreach(var item in arg.OldItems)
                        {
                            relativeChanged |= _predicate(item);
                        }
                    }
                }
                else
                {
                    relativeChanged |= _predicate(arg.Item);
                    // An Update also passes when the old item matched, so an item leaving the view is seen.
                    if(arg.Action == InventoryItemChangedAction.Update && arg.OldItems != null)
                        relativeChanged |= arg.OldItems.Any(_predicate);
                }

                return relativeChanged;
            })
            .Select(arg =>
            {
                if (arg.Action == InventoryItemChangedAction.Reset)
                {
                    // Each list keeps its null-ness, so a Reset that carries null AllItems and
                    // NewItems still carries null after filtering.
                    var allItems = arg.AllItems?.Where(_predicate).ToArray();
                    var newItems = arg.NewItems?.Where(_predicate).ToArray();
                    var oldItems = arg.OldItems?.Where(_predicate).ToArray();

                    return InventoryItemChangedArg.Reset(allItems, newItems, oldItems);
                }
                else if (arg.Action == InventoryItemChangedAction.Update && arg.OldItems != null)
                {
                    // An Update that crosses the predicate leaves the view as a Remove of the old
                    // item or enters it as an Add.
                    var wasIn = arg.OldItems.Any(_predicate);
                    // Example with predicate level > 10: old level 9 and new level 12 becomes
                    // Add(new); old 12 and new 9 becomes Remove(old); both above 10 passes through
                    // as the Update. An Update with both below 10 was already dropped by the
                    // Where.
                    var isIn = _predicate(arg.Item);
                    if (wasIn && !isIn) return InventoryItemChangedArg.Remove(arg.OldItems.First());
                    if (!wasIn && isIn) return InventoryItemChangedArg.Add(arg.Item);
                    return arg;
                }
                else
                    return arg;
            });
    }
}
