/*
 * Presents one int-keyed Map inside a change-notifying source object as a read-only inventory.
 * Every lookup calls the map selector again, so keys, items and single lookups follow whatever map
 * the source holds at that moment, and a null map reads as empty. Change notifications come from
 * the source's Changed event. Each subscriber gets its own handler, which passes on only changes
 * whose indexes match this inventory's index and turns them into item change arguments with the
 * change selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using GeneratedCommon.CommonTypes;
using WelneLio.Inventories;

namespace GeneratedCommon.Perf.Serialization
{
    public class HierarchicalInventory<TThis, TValue> : INotifyItemChangedInventory<TValue> where TThis : HierarchicalBindableBase<TThis> where TValue : IIdentifiable
    {
        private readonly Indexes                                                  _index;
        private readonly TThis                                                    _source;
        private readonly Func<TThis, Map<int, TValue>>                            _mapSelector;
        private readonly Func<TThis, Indexes, InventoryItemChangedArg<TValue>>    _changeSelector;

        /// <summary>
        /// Builds the change selector from rank, the position within the changed indexes that holds
        /// this map's key (see GetChangeSelector).
        /// </summary>
        public HierarchicalInventory(Indexes index, TThis source, Func<TThis, Map<int, TValue>> mapSelector,
            int rank) : this(index, source, mapSelector, mapSelector.GetChangeSelector<TThis, TValue>(rank))
        {
        }
        
        public HierarchicalInventory(Indexes index, TThis source, Func<TThis, Map<int, TValue>> mapSelector,
            Func<TThis, Indexes, InventoryItemChangedArg<TValue>> changeSelector)
        {
            _index          = index;
            _source         = source;
            _mapSelector    = mapSelector;
            _changeSelector = changeSelector;
        }

        public IEnumerable<Identity> Keys => _mapSelector.Invoke(_source)?.Select(kv => new Identity(kv.Key)) ?? Array.Empty<Identity>();
        public IEnumerable<TValue>   Items => _mapSelector.Invoke(_source)?.Select(kv => kv.Value)            ?? Array.Empty<TValue>();
        public IObservable<IInventoryItemChangedArg<TValue>> Changed => Observable.Create<IInventoryItemChangedArg<TValue>>(SubscribeChanged);

        public TValue GetItem(Identity id)
        {
            // A missing id, or a null map, yields default(TValue) rather than an error.
            return TryGetItem(id, out var x) ? x : default;
        }

        public IEnumerable<TValue> GetItems(int sortType)
        {
            throw new NotSupportedException();
        }

        public bool TryGetItem(Identity id, out TValue item)
        {
            var map = _mapSelector.Invoke(_source);
            if (map == null) {
                item = default;
                return false;
            }

            return map.TryGetValue(id.AsInt(), out item);
        }

        /// <summary>
        /// Runs on each Subscribe through Observable.Create, so every subscriber attaches its own
        /// handler to the source.
        /// </summary>
        private IDisposable SubscribeChanged(IObserver<IInventoryItemChangedArg<TValue>> observer)
        {
            var source = _source;
            var i1     = _index;

            void OnChanged(TThis sender, Indexes i)
            {
                if (i1.Match(i))
                    observer.OnNext(_changeSelector.Invoke(source, i));
            }

            source.Changed += OnChanged;
            var dispose = new Subscription(source, OnChanged);
            return dispose;
        }

        public readonly struct Subscription : IDisposable
        {
            private readonly TThis                          _source;
            private readonly Action<TThis, Indexes>         _handler;

            internal Subscription(TThis source, Action<TThis, Indexes> handler)
            {
                _source         = source;
                _handler        = handler;
            }

            /// <summary>
            /// Removal works because the stored delegate and the one added share the same local
            /// function and closure, and delegates with equal target and method compare equal.
            /// </summary>
            public void Dispose()
            {
                _source.Changed -= _handler;
            }
        }
    }
}
