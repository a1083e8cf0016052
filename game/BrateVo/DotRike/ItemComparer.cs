using System.Collections.Generic;
using System.Linq;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    
    /// <summary>
    /// Comparer that orders items, equipped items first
    /// </summary>
    public class ItemComparer : ItemComparerBase, IComparer<Item>
    {
        /// <summary>Equipped item IDs</summary>
        private int[] _equippedItemIds;


        /// <summary>Item Comparator Constructor</summary>
        /// <param name="equippedItemIds">Equipped Items ID</param>
        public ItemComparer(int[] equippedItemIds)
        {
            // The array is kept by reference, not copied, so later changes by the caller change
            // the ordering. Null is allowed and means nothing is equipped.
            _equippedItemIds = equippedItemIds;
        }


        /// <summary>Designation Acquisition Method</summary>
        /// <param name="item">target item</param>
        /// <returns>Ordering number</returns>
        private ItemSortingOrder GetSortingOrder(Item item)
        {
            // EmptyIfNull lets a null array count as "no equipped items". The lookup is linear in
            // the array length, and it runs for both items in every comparison.
            if (_equippedItemIds.EmptyIfNull().Contains(item.Id))
            {
                // Equipped items get the Equipped* ranks, which are expected to sort ahead of the
                // plain category ranks.
                return ConvertEquipmentSortingOrder(item.ItemMaster.Type);
            }
            else
            {
                // Items that are not equipped fall back to the plain category rank, which is
                // shared with ItemMasterComparer.
                return ConvertItemCategorySortingOrder(item.ItemMaster.Type);
            }
        }


        /// <summary>Item comparison method</summary>
        /// <param name="a">Item 1</param>
        /// <param name="b">Item 2</param>
        /// <returns>Comparison result</returns>
        public int Compare(Item a, Item b)
        {
            // Ranks are computed fresh on each call and not cached, so a sort costs two lookups
            // per comparison.
            var aOrder = GetSortingOrder(a);
            var bOrder = GetSortingOrder(b);

            if (aOrder != bOrder)
            {
                // Different ranks decide the order outright; for example an equipped weapon comes
                // before an unequipped one of the same master.
                return aOrder.CompareTo(bOrder);
            }

            // On equal rank the master comparison decides. Two copies of the same master compare
            // as 0, so their relative order is left to the sort algorithm.
            return CompareItemMaster(a.ItemMaster, b.ItemMaster);
        }
    }

    
    /// <summary>
    /// Comparer that orders item masters
    /// </summary>
    public class ItemMasterComparer : ItemComparerBase, IComparer<ItemMaster>
    {
        /// <summary>ItemMaster row order method</summary>
        /// <param name="a">Itemmaster 1</param>
        /// <param name="b">Itemmaster 2</param>
        /// <returns>Comparison result</returns>
        public int Compare(ItemMaster a, ItemMaster b)
        {
            // No equipped state is involved here: only category, then Order ascending, then Name.
            return CompareItemMaster(a, b);
        }
    }


    /// <summary>
    /// Comparer that orders item lottery items
    /// </summary>
    public class ItemLotteryItemComparer :ItemComparerBase, IComparer<ItemLotteryItem>
    {
        /// <summary>Internal Comparison Process</summary>
        /// <param name="a">ItemMaster target 1</param>
        /// <param name="b">ItemMaster target 2</param>
        /// <returns>Comparison result</returns>
        private int CompareInternal(ItemMaster a, ItemMaster b)
        {
            // This mirrors CompareItemMaster except that Order is reversed, so lottery lists put
            // higher Order values first.
            var aOrder = ConvertItemCategorySortingOrder(a.Type);
            var bOrder = ConvertItemCategorySortingOrder(b.Type);

            if (aOrder != bOrder)
            {
                return aOrder.CompareTo(bOrder);
            }
            else if (a.Order != b.Order)
            {
                // Order is descending
                return -a.Order.CompareTo(b.Order);
            }

            // This throws if a.Name is null. Comparison is culture-sensitive through
            // string.CompareTo.
            return a.Name.CompareTo(b.Name);
        }


        /// <summary>Item lottery item comparison method</summary>
        /// <param name="a">ItemLotteryItem 1</param>
        /// <param name="b">ItemLotteryItem 2</param>
        /// <returns>Comparison result</returns>
        public int Compare(ItemLotteryItem a, ItemLotteryItem b)
        {
            // Only the masters are compared; other fields of the lottery item have no effect on
            // the order.
            return CompareInternal(a.ItemMaster, b.ItemMaster);
        }
    }
}
