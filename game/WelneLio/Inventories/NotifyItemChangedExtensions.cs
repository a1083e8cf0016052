/*
 * Filters a single item's change stream by a predicate, leaving the filtering rules to
 * FilteredItem.
 */
using System;

namespace WelneLio.Inventories
{
    public static class NotifyItemChangedExtensions
    {
        public static INotifyItemChanged<T> Where<T>(this INotifyItemChanged<T> source, Func<T, bool> predicate) where T : IIdentifiable
        {
            return new FilteredItem<T>(source, predicate);
        }
    }
}
