/*
 * Adds to an inventory a way to enumerate items under an integer sort type.
 */
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Security.Cryptography;
using GeneratedCommon.Common;

#nullable enable

namespace WelneLio.Inventories
{
    public interface ISortableInventory<T> : IInventory<T> where T : IIdentifiable
    {
        IEnumerable<T> GetItems(int sortType);
    }
}
