/*
 * Enumerates keys for repository properties, covering currencies, item lists, unlock sets, read
 * flags, gift records and play time. Values run from 0 to 28 without gaps, so each value from 0 to
 * 28 matches exactly one member.
 */
namespace BrateVo.DotRike
{
    public enum SyncRepositoryProperties
    {
        /// <summary>
        /// Gold is 0, so a default or unset value of this type reads as Gold rather than as a
        /// distinct empty key.
        /// </summary>
        Gold = 0,
        /// <summary>
        /// この時点ではアルケミで使うアイテムの通貨。
        /// </summary>
        Medal = 1,
        /// <summary>
        /// 遠征チケット。
        /// </summary>
        ExpeditionTicket = 2,
        EquippedItemIds = 3,
        BaggageItems = 4,
        StorehouseItems = 5,
        LatestSelectedCharacterId = 6,
        UnlockedCharacterIds = 7,
        DungeonRecords = 8,
        GalleryAchievements = 9,
        ExpeditionRecords = 10,
        ExpeditionExecInfos = 11,
        ReadDramas = 12,
        ReadTips = 13,
        IsOpeningRead = 14,
        IsAchievedTimeAttack = 15,
        PurchasedShopMasterIds = 16,
        ShopLineupIds = 17,
        DungeonLineupIds = 18,
        IsAcquiredBread = 19,
        OpenedDungeonRewardGiftIds = 20,
        OpenedOneTimeGiftIds = 21,
        OpenedGalleryGiftIds = 22,
        OpenedDailyGiftDateTime = 23,
        TotalDungeonPlayTimeSeconds = 24,
        IsAcquiredTrophy = 25,
        EquippedHeadgears = 26,
        /// <summary>
        /// 一回でも所持していたアイテム
        /// </summary>
        AcquiredItemIds = 27,
        /// <summary>
        /// アイテムとみなして管理されるメモモンスター（お気に入りメモセーブ）
        /// </summary>
        FavoriteMonsters = 28,
    }
}
