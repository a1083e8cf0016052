/*
 * Supplies the shared ordering used by the item comparers: an item category maps to an
 * ItemSortingOrder rank, and two item masters are ordered by that rank, then by ascending Order,
 * then by Name. A second mapping gives separate equipped ranks for four categories, for callers
 * that sort equipped items apart from the rest.
 */
using System.Linq;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Base class for item comparers
    /// </summary>
    public abstract class ItemComparerBase
    {
        /// <summary>Compares item masters</summary>
        /// <param name="a">Item master 1</param>
        /// <param name="b">Item master 2</param>
        /// <returns>Comparison result</returns>
        protected int CompareItemMaster(ItemMaster a, ItemMaster b)
        {
            // Category rank decides first; Order is consulted only when both masters share a rank.
            var aOrder = ConvertItemCategorySortingOrder(a.Type);
            var bOrder = ConvertItemCategorySortingOrder(b.Type);

            if (aOrder != bOrder)
            {
                return aOrder.CompareTo(bOrder);
            }
            else if (a.Order != b.Order)
            {
                // Order is ascending
                return a.Order.CompareTo(b.Order);
            }

            // The last tiebreak uses string.CompareTo, which compares culture-sensitively; a null
            // Name on the first master throws.
            return a.Name.CompareTo(b.Name);
        }


        /// <summary>Conversion process to item category order</summary>
        /// <param name="categoryType">Item category type</param>
        /// <returns>Ordering number</returns>
        protected ItemSortingOrder ConvertItemCategorySortingOrder(ItemCategoryType categoryType)
        {
            // Eleven categories map one-to-one onto ranks of the same name.
            switch (categoryType)
            {
                case ItemCategoryType.Weapon:
                    return ItemSortingOrder.Weapon;
                case ItemCategoryType.Shield:
                    return ItemSortingOrder.Shield;
                case ItemCategoryType.Accessory:
                    return ItemSortingOrder.Accessory;
                case ItemCategoryType.Arrow:
                    return ItemSortingOrder.Arrow;
                case ItemCategoryType.Food:
                    return ItemSortingOrder.Food;
                case ItemCategoryType.Feed:
                    return ItemSortingOrder.Feed;
                case ItemCategoryType.Potion:
                    return ItemSortingOrder.Potion;
                case ItemCategoryType.Magic:
                    return ItemSortingOrder.Magic;
                case ItemCategoryType.Wand:
                    return ItemSortingOrder.Wand;
                case ItemCategoryType.Gold:
                    return ItemSortingOrder.Gold;
                case ItemCategoryType.Medal:
                    return ItemSortingOrder.Medal;
            }

            // Any category not listed, including values outside the enum, ranks as Weapon and so
            // sorts among weapons.
            return ItemSortingOrder.Weapon;
        }


        /// <summary>Conversion process to equipment category order</summary>
        /// <param name="categoryType">Item category type</param>
        /// <returns>Ordering number</returns>
        protected ItemSortingOrder ConvertEquipmentSortingOrder(ItemCategoryType categoryType)
        {
            // Only Weapon, Shield, Accessory and Arrow have equipped ranks of their own.
            switch (categoryType)
            {
                case ItemCategoryType.Weapon:
                    return ItemSortingOrder.EquippedWeapon;
                case ItemCategoryType.Shield:
                    return ItemSortingOrder.EquippedShield;
                case ItemCategoryType.Accessory:
                    return ItemSortingOrder.EquippedAccessory;
                case ItemCategoryType.Arrow:
                    return ItemSortingOrder.EquippedArrow;
            }

            // Every other category falls back to EquippedWeapon, so an equipped item of another
            // category sorts alongside the equipped weapon.
            return ItemSortingOrder.EquippedWeapon;
        }
    }
}
