/*
 * Read contracts for collections of identifiable items looked up by Identity. One variant also
 * lists its keys, sorts and publishes change notices, and another wraps a single item that
 * publishes changes.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using GeneratedCommon.Common;

#nullable enable

namespace WelneLio.Inventories
{
    public interface IInventory<T> where T : IIdentifiable
    {
        IEnumerable<T> Items { get; }

        T GetItem(Identity id);
        bool TryGetItem(Identity id, out T item);
    }

    public interface INotifyItemChangedInventory<T> : ISortableInventory<T>, INotifyItemChanged<T> where T : IIdentifiable
    {
        IEnumerable<Identity> Keys { get; }

    }
    public interface INotifyItemChangedItem<T>: INotifyItemChanged<T>
    {
        T Item { get; }
    }
}
