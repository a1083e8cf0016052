/*
 * Delivers the current Item at once, then each value ItemChanged maps from later changes, with
 * default arriving on Remove.
 */
using System;

namespace WelneLio.Inventories
{
    public static class NotifyItemChangedItemExtensions
    {
        public static IDisposable SubscribeItemChanged<T>(this INotifyItemChangedItem<T> item, Action<T> action)
        {
            action(item.Item);
            return item.ItemChanged().Subscribe(action);
        }
    }
}
