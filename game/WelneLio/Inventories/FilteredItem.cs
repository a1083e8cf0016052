/*
 * Wraps a change stream so subscribers see only changes that touch items passing a predicate.
 * Non-Reset args are tested on their single Item and forwarded unchanged. A Reset passes if any
 * item in AllItems or OldItems matches, and it is then rebuilt with each of its three lists
 * narrowed to the matching items. Each read of Changed builds a fresh pipeline over the source.
 */
using System;
using System.Linq;
using System.Reactive.Linq;

namespace WelneLio.Inventories
{
    class FilteredItem<T> : INotifyItemChanged<T> where T : IIdentifiable
    {
        readonly INotifyItemChanged<T> _source;
        readonly Func<T, bool> _predicate;

        public FilteredItem(INotifyItemChanged<T> source, Func<T,bool> predicate)
        {
            _source = source;
            _predicate = predicate;
        }

        public IObservable<IInventoryItemChangedArg<T>> Changed
        {
            get
            {
                return _source.Changed
                    .Where(arg =>
                    {
                        // The |= operator keeps running the predicate over every item even after a
                        // match. With AllItems {a,b} and OldItems {c}, the Reset passes if any one
                        // of the three matches.
                        var matched = false;

                        if (arg.Action == InventoryItemChangedAction.Reset)
                        {

                            if (arg.AllItems != null)
                                foreach (var item in arg.AllItems)
                                    matched |= _predicate(item);

                            if (arg.OldItems != null)
                                foreach (var item in arg.OldItems)
                                    matched |= _predicate(item);
                        }
                        else
                            matched |= _predicate(arg.Item);

                        return matched;
                    })
                    .Select(arg =>
                    {
                        if (arg.Action != InventoryItemChangedAction.Reset)
                            return arg;
                        else
                        {
                            // Null lists stay null through the ?. operator, so a Reset whose
                            // AllItems is null still reaches subscribers with AllItems null.
                            var allItems = arg.AllItems?.Where(_predicate).ToArray();
                            var newItems = arg.NewItems?.Where(_predicate).ToArray();
                            var oldItems = arg.OldItems?.Where(_predicate).ToArray();

                            return InventoryItemChangedArg.Reset(allItems, newItems, oldItems);
                        }
                    });
            }
        }

    }
}
