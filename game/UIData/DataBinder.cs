/*
 * Keeps a list of UI containers in step with a sequence of items. Each item gets a container from
 * the create callback, placed at the item's index in the holder, and the update callback is told
 * whenever the item or its slot changes. Collection-change events from the sequence become
 * inserts, removes and in-place updates, and items that raise property-change events refresh their
 * own container. The holder and a list of unsubscribe actions are kept index for index, and each
 * batch of changes is wrapped in the optional begin and end callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace UIData
{
    public class DataBinder
    {
        public static DataBinder<Item, ItemContainer> New<Item, ItemContainer>(
            IEnumerable<Item> items,
            IItemsHolder<ItemContainer> itemsHolder,
            CreateFunc<Item, ItemContainer> create,
            UpdateAction<Item, ItemContainer> update,
            Action beginUpdate = null, Action endUpdate = null) =>
            new DataBinder<Item, ItemContainer>(items, itemsHolder, create, update, beginUpdate, endUpdate);

        /// <summary>
        /// Without an update callback, dh is used, which forwards each change to the container's
        /// own InvalidateData.
        /// </summary>
        public static DataBinder<Item, ItemContainer> New<Item, ItemContainer>(
            IEnumerable<Item> items,
            IItemsHolder<ItemContainer> itemsHolder, 
            CreateFunc<Item, ItemContainer> create,
            Action beginUpdate = null, Action endUpdate = null)
        {

            return new DataBinder<Item, ItemContainer>(items, itemsHolder, create, dh, beginUpdate, endUpdate);
        }

        /// <summary>
        /// The create callback ignores the item and index and just builds a new ItemContainer with
        /// its parameterless constructor, so all data reaches the container through dh.
        /// </summary>
        public static DataBinder<Item, ItemContainer> New<Item, ItemContainer>(
            IEnumerable<Item> items,
            IItemsHolder<ItemContainer> list)
            where ItemContainer : new()
        {
            return New(items, list, (item, index) => new ItemContainer());
        }

        /// <summary>
        /// The generic IItemContainer&lt;Item&gt; is preferred; the non-generic one is only tried
        /// when that cast fails, and a container implementing neither is left untouched.
        /// </summary>
        internal static void dh<Item, ItemContainer>(Item oldItem, Item newItem, int index, string propertyName,
            ItemContainer container)
        {
            if (container is IItemContainer<Item> generic)
            {
                generic.InvalidateData(oldItem, newItem, index, propertyName);
            }
            else
            {
                if (container is IItemContainer nongeneric)
                {
                    nongeneric.InvalidateData(oldItem, newItem, index, propertyName);
                }
            }
        }
    }

    public class DataBinder<Item, ItemContainer> : IDisposable
    {
        private IEnumerable<Item> _items;
        private IItemsHolder<ItemContainer> _itemsHolder;
        private readonly CreateFunc<Item, ItemContainer> _create;
        private readonly UpdateAction<Item, ItemContainer> _update;
        private readonly Action _begin;
        private readonly Action _end;
        /// <summary>
        /// Parallel to the holder: entry i unsubscribes the item shown by container i, and is null
        /// when that item does not raise PropertyChanged. Its Count is also used as the number of
        /// containers.
        /// </summary>
        List<Action> _disposers = new List<Action>();

        public DataBinder(IEnumerable<Item> items,
            IItemsHolder<ItemContainer> itemsHolder,
            CreateFunc<Item, ItemContainer> create,
            UpdateAction<Item, ItemContainer> update,
            Action beginUpdate,
            Action endUpdate)
        {
            _items = items;
            _itemsHolder = itemsHolder;
            _create = create;
            _update = update;
            _begin = beginUpdate;
            _end = endUpdate;

            // Subscribed before the initial items are bound, so changes raised from here on are
            // not missed.
            if (items is INotifyCollectionChanged collectionChanged)
                collectionChanged.CollectionChanged += CollectionChanged;

            // Existing items are bound as one Add batch starting at index 0.
            if (items.Any())
            {
                Insert(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items.ToArray(), 0));
            }
        }

        public void Update(int index) => Update(index, null);

        public void Update(int index, string propertyName)
        {
            // ElementAt walks the sequence when it is not indexable, and the same item is passed
            // as both old and new value.
            var item = _items.ElementAt(index);
            var container = _itemsHolder[index];
            _update(item, item, index, propertyName, container);
        }

        public void UpdateAll() => UpdateAll(null);

        public void UpdateAll(string propertyName)
        {
            var index = 0;
            _begin?.Invoke();
            // Assumes the holder has one container per item, in the same order.
            foreach (var item in _items)
            {
                var container = _itemsHolder[index];
                _update(item, item, index, propertyName, container);
                index++;
            }

            _end?.Invoke();
        }

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A move removes the container and inserts a new one at the new index; a reset drops
            // every container and binds the items again from index 0.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    Insert(e);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    Remove(e);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    Replace(e);
                    break;
                case NotifyCollectionChangedAction.Move:
                    Remove(e);
                    Insert(e);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    Reset();
                    break;
            }
        }

        private void Insert(NotifyCollectionChangedEventArgs e)
        {
            var newStartIndex = e.NewStartingIndex;
            var newItemsCount = e.NewItems.Count;
            _begin?.Invoke();
            // Items are placed one after another from the start index, each shifting later
            // containers up: a start of 2 with three items gives indices 2, 3 and 4 in their
            // original order.
            for (var i = 0; i < newItemsCount; i++)
            {
                var item = e.NewItems[i];
                var index = i + newStartIndex;
                var container = _create((Item) item, index);
                Insert((Item) item, container, index);
            }
            _end?.Invoke();
        }

        private void Remove(NotifyCollectionChangedEventArgs e)
        {
            var oldStartIndex = e.OldStartingIndex;
            var itemsCount = e.OldItems.Count;
            _begin?.Invoke();
            // Each removal shifts the following containers down, so the same start index is
            // removed count times: start 1 with count 2 drops the containers that were at 1 and 2.
            for (var i = 0; i < itemsCount; i++)
            {
                RemoveAt(oldStartIndex);
            }
            _end?.Invoke();
        }

        private void Reset()
        {
            _begin?.Invoke();
            // Removing from the end keeps every remaining index valid while the lists shrink.
            while (_disposers.Count > 0)
                RemoveAt(_disposers.Count - 1);
            _end?.Invoke();
            // The rebinding runs as its own begin/end batch, after the removal batch has ended.
            if (_items.Any())
                Insert(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _items.ToArray(), 0));
        }

        private void Insert(Item item, ItemContainer container, int index)
        {
            // A default old item marks the first binding, and the container is filled before it is
            // added to the holder.
            _update(default, item, index, null, container);
            _itemsHolder.Insert(container, index);
            Action disposer = SubscribePropertyChanged(item, index, container);
            // Inserted at the same index as the container so both lists stay aligned.
            _disposers.Insert(index, disposer);
        }

        private Action SubscribePropertyChanged(Item item, int index, ItemContainer container)
        {
            Action disposer = null;
            if (item is INotifyPropertyChanged publisher)
            {
                // The index and container are those captured here, and the sender is passed as
                // both old and new item.
                PropertyChangedEventHandler handler = (sender, arg) =>
                {
                    var updatedItem = (Item) sender;
                    _update(updatedItem, updatedItem, index, arg.PropertyName, container);
                };
                publisher.PropertyChanged += handler;
                // The returned action is the only way to detach this handler later.
                disposer = () => publisher.PropertyChanged -= handler;
            }

            return disposer;
        }

        private void RemoveAt(int index)
        {
            // The container is disposed and removed before the item is unsubscribed, and the
            // disposer entry is dropped last to keep the lists aligned.
            var container = _itemsHolder[index];
            (container as IDisposable)?.Dispose();
            _itemsHolder.RemoveAt(index);
            _disposers[index]?.Invoke();
            _disposers.RemoveAt(index);
        }

        private void Replace(NotifyCollectionChangedEventArgs e)
        {
            var oldStartIndex = e.NewStartingIndex;
            var count = e.NewItems.Count;
            _begin?.Invoke();
            for (int i = 0; i < count; i++)
            {
                var index = oldStartIndex + i;
                var container = _itemsHolder[index];
                var oldItem = e.OldItems[i];
                var newItem = e.NewItems[i];
                _update((Item) oldItem, (Item) newItem, index, null, container);
                // The container is reused; only a different item needs its PropertyChanged
                // subscription moved over, so replacing an item with an equal one keeps the
                // existing handler.
                if (!Equals(oldItem, newItem))
                {
                    _disposers[index]?.Invoke();
                    var disposer = SubscribePropertyChanged((Item) newItem, index, container);
                    _disposers[index] = disposer;
                }
            }
            _end?.Invoke();
        }

        /// <summary>
        /// Detaches every item handler, then the collection handler, and finally hands the holder
        /// its own disposal.
        /// </summary>
        public void Dispose()
        {
            foreach (var disposer in _disposers)
            {
                disposer?.Invoke();
            }

            if (_items is INotifyCollectionChanged collectionChanged)
                collectionChanged.CollectionChanged -= CollectionChanged;

            if (_itemsHolder is IDisposable disposable)
                disposable.Dispose();
        }
    }
}
