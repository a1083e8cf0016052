/*
 * Extension helpers for item data. They decide which item categories can be equipped, map a
 * category to its seal type, and get an ItemMaster from a lottery entry based on its
 * discriminator.
 */
namespace BrateVo.DotRike
{
    public static class ItemCategoryTypeExtensions
    {
        /// <summary>
        /// Only weapon, shield, arrow and accessory categories can be equipped; every other
        /// category returns false.
        /// </summary>
        public static bool CanEquip(this ItemCategoryType type)
        {
            switch (type)
            {
                case ItemCategoryType.Weapon:
                case ItemCategoryType.Shield:
                case ItemCategoryType.Arrow:
                case ItemCategoryType.Accessory: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Categories with no case here, such as Arrow or Accessory, map to SealType.None.
        /// </summary>
        public static SealType ToSealType(this ItemCategoryType category)
        {
            switch (category)
            {
                case ItemCategoryType.Potion: return SealType.Potion;
                case ItemCategoryType.Magic: return SealType.Magic;
                case ItemCategoryType.Wand: return SealType.Wand;
                case ItemCategoryType.Weapon: return SealType.Weapon;
                case ItemCategoryType.Shield: return SealType.Shield;
                case ItemCategoryType.Crystal: return SealType.Crystal;
                case ItemCategoryType.Food: return SealType.Food;
                default: return SealType.None;
            }
        }
    }

    public static class LotteryItemExtensions
    {
        /// <summary>
        /// Reward entries get their master through RewardItem. Every other discriminator is cast to
        /// ItemLotteryItem, and that cast throws InvalidCastException if the object is not one.
        /// </summary>
        public static ItemMaster GetItemMaster(this ItemLottery itemLottery) =>
            itemLottery.Discriminator switch
            {
                ItemLotteryType.Item => ((ItemLotteryItem)itemLottery).ItemMaster,
                ItemLotteryType.Reward => ((ItemLotteryReward)itemLottery).RewardItem.ItemMaster,
                _ => ((ItemLotteryItem)itemLottery).ItemMaster
            };
    }
}
