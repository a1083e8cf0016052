using System;
using System.Collections.ObjectModel;
using WelneLio.Inventories;

namespace WelneLio.Collections
{
    /// <summary>
    /// An ObservableCollection that mirrors an inventory: it starts with the inventory's items and
    /// follows each change until disposed.
    /// </summary>
    public class InventoryAsObservable<T> : ObservableCollection<T>, IDisposable where T : class, IIdentifiable
    {
        private readonly IDisposable _subscription;

        public InventoryAsObservable(INotifyItemChangedInventory<T> inventory) : base(inventory.Items)
        {
            _subscription = inventory.Changed.Subscribe(OnChanged);
        }

        private void OnChanged(IInventoryItemChangedArg<T> arg)
        {
            switch (arg.Action)
            {
                case InventoryItemChangedAction.Add:
                    Add(arg.Item);
                    break;
                case InventoryItemChangedAction.Remove:
                {
                    var i = IndexOf(arg.GetId());
                    if (i >= 0) RemoveAt(i);
                    break;
                }
                case InventoryItemChangedAction.Update:
                {
                    // An update of an item not held yet is added.
                    var i = IndexOf(arg.Item.Id);
                    if (i >= 0) this[i] = arg.Item;
                    else Add(arg.Item);
                    break;
                }
                case InventoryItemChangedAction.Reset:
                    Clear();
                    if (arg.AllItems != null)
                        foreach (var item in arg.AllItems) Add(item);
                    break;
            }
        }

        private int IndexOf(Identity id)
        {
            for (var i = 0; i < Count; i++)
                if (this[i].Id == id) return i;
            return -1;
        }

        public void Dispose() => _subscription.Dispose();
    }
}
