/*
 * Presents a fixed array of item holders as one item behind a cursor, which steps forward and
 * backward with wrap-around. The static factories fetch holders for a list of ids from the
 * inventory and can start on the holder whose item has a given id. Changed forwards changes only
 * from the holder at the current Index. Every Index assignment also emits an Update carrying the
 * newly selected item, so observers track whichever item is under the cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using GeneratedCommon;

namespace WelneLio.Inventories
{
    public static class InventoryIndexedItemHolder
    {
        public static InventoryIndexedItemHolder<T> GetArrayHolder<T>(this INotifyItemChangedInventory<T> inventory, int[] ids) where T : IIdentifiable
        {
            return new InventoryIndexedItemHolder<T>(inventory.GetItemHolders(ids));
        }

        public static InventoryIndexedItemHolder<T> GetArrayHolder<T>(this INotifyItemChangedInventory<T> inventory,int[] ids, int startId) where T : IIdentifiable
        {
            return new InventoryIndexedItemHolder<T>(inventory.GetItemHolders(ids),startId.ToIdentity());
        }

        public static InventoryIndexedItemHolder<T> GetArrayHolder<T>(this INotifyItemChangedInventory<T> inventory, Identity[] ids, Identity? startId = null) where T : IIdentifiable
        {
            if(startId != null)
                return new InventoryIndexedItemHolder<T>(inventory.GetItemHolders(ids), startId.Value);
            else
                return new InventoryIndexedItemHolder<T>(inventory.GetItemHolders(ids));
        }
    }

    public class InventoryIndexedItemHolder<T> : INotifyItemChangedItem<T> where T : IIdentifiable
    {
        IList<InventoryItemHolder<T>> _holders;
        Subject<int> _indexChanged = new Subject<int>();
        int _index;

        public InventoryIndexedItemHolder(IList<InventoryItemHolder<T>> holders)
        {
            // Copied into a new array, so later edits to the caller's list do not reach this
            // holder.
            _holders = holders.ToArray();

            // Each subscriber gets its own subscription to every holder plus the index subject,
            // and disposing it releases all of them.
            Changed = Observable.Create<IInventoryItemChangedArg<T>>(handler =>
            {
                var disposable = new CompositeDisposable();
                for (int i = 0; i < _holders.Count; i++)
                {
                    // Captured once per iteration so each callback compares its own position with
                    // the Index in effect when the change fires.
                    var index = i;
                    disposable.Add(_holders[i].Changed.Subscribe(arg =>
                    {
                        if (index == Index)
                            handler.OnNext(arg);
                    }));
                }

                // Fires on every Index set, including one that leaves the index unchanged.
                disposable.Add(_indexChanged.Subscribe(arg => handler.OnNext(InventoryItemChangedArg.Update(_holders[arg].Item))));
                return disposable;
            });
        }

        public InventoryIndexedItemHolder(IList<InventoryItemHolder<T>> holders,Identity startId) : this(holders)
        {
            // Picks the first holder whose item id equals startId; if none matches, Index stays 0.
            // The field is written directly, so no Update is emitted for the starting position.
            for (int i = 0; i < holders.Count; i++)
            {
                if (holders[i].Item.Id == startId)
                {
                    _index = i;
                    break;
                }
            }
        }

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = ClampIndex(value);
                _indexChanged.OnNext(_index);
            }
        }

        int ClampIndex(int value)
        {
            // Wraps in both directions. With 3 holders, 4 gives 1, and -1 gives -1 % 3 = -1, then
            // -1 + 3 = 2.
            var i = value % _holders.Count;
            if (i < 0) i += _holders.Count;
            return i;
        }

        public void MoveNext()
        {
            Index++;
        }

        public void MovePrevious()
        {
            Index--;
        }

        public IObservable<IInventoryItemChangedArg<T>> Changed { get; }

        public T Item => _holders[Index].Item;
        /// <summary>
        /// Reads the neighbouring items through the same wrap without moving the cursor.
        /// </summary>
        public T NextItem => _holders[ClampIndex(Index + 1)].Item;
        public T PreviousItem => _holders[ClampIndex(Index - 1)].Item;

        public IDisposable Subscribe(Action<T> action)
        {
            // The current item is delivered synchronously before subscribing; after that, each
            // change passes arg.Item through as is.
            action(Item);
            return Changed.Subscribe(arg => action(arg.Item));
        }
    }
}
