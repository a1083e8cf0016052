using BrateVo.DotRike;

namespace WelneLio.Inventories
{
    /// <summary>
    /// Lookups in inventories of aliased ids by the plain value the alias wraps.
    /// </summary>
    public static class AliasedInventoryExtensions
    {
        /// <summary>default(Id) when the inventory does not hold the value.</summary>
        public static Id GetItemByAliased(this INotifyItemChangedInventory<Id> inventory, int value) => inventory.GetItem(value.ToIdentity());
    }
}
