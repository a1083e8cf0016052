/*
 * Keeps items in a dictionary keyed by their Id and publishes each applied change on the Changed
 * observable. Change is the mutation path: it applies an Add, Remove, Update or Reset, rewrites
 * the argument to describe what really changed, and returns ActionDisposable.Null without
 * notifying when nothing changed. The notification is raised immediately, or captured in a
 * returned ActionDisposable when deferred is true. OnChanged posts to the SynchronizationContext
 * captured at construction when it is called from another context. Registered comparers give
 * sorted reads per sort type, and an optional equality checker suppresses updates that change
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;
using GeneratedCommon.Common;

namespace WelneLio.Inventories
{
    public class DictionaryInventory<T> : INotifyItemChangedInventory<T>, ISortableInventory<T>, IChangeable<T>
        where T : IIdentifiable
    {
        private Dictionary<Identity, T> _items = new Dictionary<Identity, T>();
        private Subject<IInventoryItemChangedArg<T>> _Changed = new Subject<IInventoryItemChangedArg<T>>();
        /// <summary>
        /// Null when built with synchronized false or on a thread with no current context; events
        /// are then raised on the calling thread.
        /// </summary>
        private SynchronizationContext _sync;
        private Dictionary<int, IComparer<T>> _comparers;
        private IEqualityComparer<T> _updateChecker;

        public DictionaryInventory(bool synchronized = true)
        {
            if (synchronized) _sync = SynchronizationContext.Current;
        }

        public T GetItem(Identity id) => TryGetItem(id, out var item) ? item : default(T);
        public bool TryGetItem(Identity id, out T item) => _items.TryGetValue(id, out item);
        
        /// <summary>
        /// Items and Keys return views of the current dictionary rather than snapshots.
        /// </summary>
        public IEnumerable<T> Items { get => _items.Values; }
        public IEnumerable<Identity> Keys { get => _items.Keys; }

        public IEnumerable<T> GetItems(int sortType)
        {
            IComparer<T> comparer = null;

            // A sortType with no registered comparer returns the items unsorted, in dictionary
            // order; OrderBy is lazy, so the sort runs again each time the result is enumerated.
            return _comparers != null && _comparers.TryGetValue(sortType, out comparer)
                ? _items.Values.OrderBy(x => x, comparer)
                : _items.Values;
        }

        public IObservable<IInventoryItemChangedArg<T>> Changed => _Changed;

        private bool TryAdd(T item)
        {
            // A duplicate Id leaves the stored item untouched and makes Change return without an
            // event.
            if(_items.ContainsKey(item.Id)) return false;

            try
            {
                _items.Add(item.Id, item);
            }
            catch
            {
                return false;
            }

            return true;
        }
        private bool TryRemove(T item)
        {
            if(_items.ContainsKey(item.Id) == false) return false;

            try
            {
                _items.Remove(item.Id);
            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Hands back the stored item so Change can report it even when the caller only knew the
        /// Id.
        /// </summary>
        private bool TryRemove(Identity id, out T removed)
        {
            removed = default(T);
            if (_items.TryGetValue(id, out removed))
            {
                _items.Remove(id);
                return true;
            }
            else
                return false;
        }

        public ActionDisposable Change(IInventoryItemChangedArg<T> arg, bool deferred)
        {
            switch (arg.Action)
            {
                case InventoryItemChangedAction.Add:
                    if(TryAdd(arg.Item) == false)
                        return ActionDisposable.Null;

                    break;
                case InventoryItemChangedAction.Remove:
                {
                    if (arg.Id.HasValue)
                    {
                        if(TryRemove(arg.Id, out var removed) == false)
                            return ActionDisposable.Null;

                        // Rebuilds the argument around the removed item so subscribers receive an
                        // Item and not just an Id.
                        arg = InventoryItemChangedArg.Remove(removed);
                    }
                    else
                    {
                        if(TryRemove(arg.Item) == false)
                            return ActionDisposable.Null;
                    }

                    break;
                }
                case InventoryItemChangedAction.Update:
                {
                    if (_items.ContainsKey(arg.Item.Id) == false)
                    {
                        // 없으면 차라리 Add 처리.
                        arg = InventoryItemChangedArg.Add(arg.Item);
                    }
                    else
                    {
                        var old = _items[arg.Item.Id];

                        // When a checker finds the new and old items equal, the update is dropped:
                        // no event is raised and the stored item is not replaced. Without a
                        // checker, every update of an existing item is reported with the old item
                        // attached.
                        if(_updateChecker == null || _updateChecker.Equals(arg.Item, old) == false)
                            arg = InventoryItemChangedArg.Update(arg.Item, old);
                        else
                            return ActionDisposable.Null;
                    }

                    // Runs both for the converted Add and for a real Update, so the new item is
                    // stored either way.
                    _items[arg.Item.Id] = arg.Item;
                    break;
                }
                case InventoryItemChangedAction.Reset:
                {
                    if (arg.AllItems != null && arg.AllItems.Any())
                    {
                        // Reset diffs against the old dictionary: an incoming Id that can be
                        // removed from old was already present, an Id not found there is new, and
                        // whatever remains in old was dropped. Example: old {1,2} and incoming
                        // {2,3} give new [3] and old [1].
                        var old = _items;
                        var added = new List<T>();
                        _items = new Dictionary<Identity, T>();

                        foreach (var item in arg.AllItems)
                        {
                            _items[item.Id] = item;

                            if(old.Remove(item.Id) == false)
                                added.Add(item);
                        }

                        arg = InventoryItemChangedArg.Reset(arg.AllItems, added, old.Values);
                    }
                    else
                    {
                        // Snapshot with ToArray before Clear, because Values is a view that Clear
                        // would empty.
                        arg = InventoryItemChangedArg.Reset(null, null, _items.Values.ToArray());
                        _items.Clear();
                    }

                    break;
                }
                default:
                    throw new ArgumentException("Invalid arg.Action");
            }

            // The lambda captures the rewritten arg, so a deferred notification describes the
            // change as it was applied.
            if (deferred == false)
            {
                OnChanged(arg);
                return ActionDisposable.Null;
            }
            else
                return new ActionDisposable(() => OnChanged(arg));
        }

        private void OnChanged(IInventoryItemChangedArg<T> arg)
        {
            // Post is asynchronous, so a call from another context delivers the event later on the
            // captured context; the arg travels as the Post state and is cast back.
            if(_sync != null && _sync != SynchronizationContext.Current)
                _sync.Post(x =>
                {
                    _Changed.OnNext((IInventoryItemChangedArg<T>) x);
                }, arg);
            else
                _Changed.OnNext(arg);
        }

        public void AddComparable(int sortType, Func<T, T, int> comparer)
        {
            AddComparable(sortType, new DelegateComparer<T>(comparer));
        }

        /// <summary>
        /// A second registration for the same sortType replaces the first.
        /// </summary>
        public void AddComparable(int sortType, IComparer<T> comparer)
        {
            _comparers = _comparers ?? new Dictionary<int, IComparer<T>>();
            _comparers[sortType] = comparer;
        }

        public void SetUpdateChecker(IEqualityComparer<T> comparer)
        {
            // Passing null turns suppression off again.
            _updateChecker = comparer;
        }
    }
}
