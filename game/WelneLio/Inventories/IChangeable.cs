/*
 * Applies an item change, deferred or not, and returns an ActionDisposable.
 */
using System.Net.NetworkInformation;
using GeneratedCommon.Common;

#nullable enable


namespace WelneLio.Inventories
{
    public interface IChangeable<T>
    {
        ActionDisposable Change(IInventoryItemChangedArg<T> arg, bool deferred);
    }
}
