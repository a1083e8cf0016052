/*
 * Id lookups over change args: they find the id a change concerns and test whether a change
 * touches a given id, including through a Reset's item lists. Item searches use the arg's own
 * cached lookup when it provides one, and otherwise scan linearly.
 */
using System.Linq;

namespace WelneLio.Inventories
{
    public static class InventoryItemChangedArgExtensions
    {
        public static Identity GetId<T>(this IInventoryItemChangedArg<T> args) where T : IIdentifiable
        {
            var item = args.Item;
            // The item's own Id wins; args.Id covers changes that carry only an id.
            return item != null ? item.Id : args.Id;
        }

        public static bool Matches<T>(this IInventoryItemChangedArg<T> args, Identity id) where T : IIdentifiable
        {
            if (args.GetId() == id)
                return true;

            // A Reset matches when the id appears among its new or old items, even if the arg's
            // own id differs.
            if (args.Action == InventoryItemChangedAction.Reset)
            {
                if (args.GetNewItem(id) != null)
                    return true;
                if (args.GetOldItem(id) != null)
                    return true;
            }

            return false;
        }

        public static T GetNewItem<T>(this IInventoryItemChangedArg<T> args, Identity id) where T : IIdentifiable
        {
            if (args is IInventoryItemChangedArgCached<T> cached)
                return cached.GetNewItem(id);

            // Returns the first match by Identity equality, or default when NewItems is null or
            // nothing matches.
            return args.NewItems != null ? args.NewItems.FirstOrDefault(i => i.Id == id) : default(T);
        }

        public static T GetOldItem<T>(this IInventoryItemChangedArg<T> args, Identity id) where T : IIdentifiable
        {
            if (args is IInventoryItemChangedArgCached<T> cached)
                return cached.GetOldItem(id);

            return args.OldItems != null ? args.OldItems.FirstOrDefault(i => i.Id == id) : default(T);
        }
    }
}
