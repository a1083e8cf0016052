/*
 * Describes a change to an inventory: the action, one item and its Identity, and sequences of the
 * new, old and all items. The cached form looks up new and old items by Identity, and
 * INotifyItemChanged publishes these changes as an observable stream.
 */
using System;
using System.Collections.Generic;

#nullable enable

namespace WelneLio.Inventories
{
    public enum InventoryItemChangedAction : byte
    {
        Add,
        Remove,
        Update,
        Reset
    }

    public interface IIdentifiable
    {
        Identity Id { get; }
    }

    public interface IInventoryItemChangedArg<T>
    {
        InventoryItemChangedAction Action { get; }
        T Item { get; }
        Identity Id { get; }
        IEnumerable<T> NewItems { get; }
        IEnumerable<T> OldItems { get; }
        IEnumerable<T> AllItems { get; }
    }

    public interface IInventoryItemChangedArgCached<T> : IInventoryItemChangedArg<T> where T : IIdentifiable
    {
        T GetNewItem(Identity id);
        T GetOldItem(Identity id);
    }

    public interface INotifyItemChanged<T>
    {
        IObservable<IInventoryItemChangedArg<T>> Changed { get; }
    }
}
