/*
 * Keeps one copy of a game's synchronized state as 29 observable members: ten single-value holders
 * and nineteen dictionary inventories. Each member has a public notifying read view and an
 * internal IChangeable view over the same instance. Incoming data arrives in two forms.
 * Reset(SyncResult) replaces every member at once and disposes the returned handles afterwards.
 * Difference or data items name one member by string and are routed through a switch to that
 * member's Change call, which returns ActionDisposable handles that are wrapped into
 * SyncNotification values for the caller to dispose. ToSyncResult goes the other way, reading
 * every member back into a new SyncResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GeneratedCommon.Common;
using GeneratedCommon.Repository;

using WelneLio.Inventories;

namespace BrateVo.DotRike
{

    /// <summary>
    /// ネットワーク経由でのデータ同期用のデータを管理します。
    /// </summary>
    public class SyncRepository
    {
        /// <summary>
        /// ゴールド
        /// </summary>
        public INotifyItemChangedItem<int> Gold => _gold;

        /// <summary>
        /// The internal counterpart returns the very same _gold object as the public property,
        /// typed as IChangeable so code in this assembly can apply changes while outside code only
        /// reads and observes. Every public and internal property pair below follows this pattern,
        /// and the Change and Reset methods go through these internal views.
        /// </summary>
        internal IChangeable<int> _Gold => _gold;

        /// <summary>
        /// メダル
        /// </summary>
        public INotifyItemChangedItem<int> Medal => _medal;

        internal IChangeable<int> _Medal => _medal;

        /// <summary>
        /// 拠点Exp
        /// </summary>
        public INotifyItemChangedItem<int> ExpeditionTicket => _expeditionTicket;

        internal IChangeable<int> _ExpeditionTicket => _expeditionTicket;

        /// <summary>
        /// 装備している防具
        /// </summary>
        public INotifyItemChangedInventory<Id> EquippedItemIds => _equippedItemIds;

        internal IChangeable<Id> _EquippedItemIds => _equippedItemIds;

        /// <summary>
        /// 所持してる装備品リスト
        /// </summary>
        public INotifyItemChangedInventory<Item> BaggageItems => _baggageItems;

        /// <summary>
        /// Baggage and storehouse share the Item element type, so the compiler cannot catch their
        /// names being swapped in Change, Reset or ToSyncResult. Each routing site pairs them by
        /// name only.
        /// </summary>
        internal IChangeable<Item> _BaggageItems => _baggageItems;

        /// <summary>
        /// 倉庫
        /// </summary>
        public INotifyItemChangedInventory<Item> StorehouseItems => _storehouseItems;

        internal IChangeable<Item> _StorehouseItems => _storehouseItems;

        /// <summary>
        /// 最後に選択したキャラのID
        /// </summary>
        public INotifyItemChangedItem<int?> LatestSelectedCharacterId => _latestSelectedCharacterId;

        /// <summary>
        /// The value type is int?, so null can be stored, reset and snapshotted here as well as any
        /// number. The same int? type argument is used when Change and Reset route to this member.
        /// </summary>
        internal IChangeable<int?> _LatestSelectedCharacterId => _latestSelectedCharacterId;

        /// <summary>
        /// 解禁済みキャラ情報
        /// </summary>
        public INotifyItemChangedInventory<Id> UnlockedCharacterIds => _unlockedCharacterIds;

        internal IChangeable<Id> _UnlockedCharacterIds => _unlockedCharacterIds;

        /// <summary>
        /// ダンジョン事跡
        /// </summary>
        public INotifyItemChangedInventory<ActionRecordDungeon> DungeonRecords => _dungeonRecords;

        internal IChangeable<ActionRecordDungeon> _DungeonRecords => _dungeonRecords;

        /// <summary>
        /// 遊戯場マップの到達度
        /// </summary>
        public INotifyItemChangedInventory<GalleryAchievement> GalleryAchievements => _galleryAchievements;

        internal IChangeable<GalleryAchievement> _GalleryAchievements => _galleryAchievements;

        /// <summary>
        /// 拠点事績
        /// </summary>
        public INotifyItemChangedInventory<ActionRecordExpedition> ExpeditionRecords => _expeditionRecords;

        internal IChangeable<ActionRecordExpedition> _ExpeditionRecords => _expeditionRecords;

        /// <summary>
        /// ヒロイン育成実行情報
        /// </summary>
        public INotifyItemChangedInventory<ExpeditionExecInfo> ExpeditionExecInfos => _expeditionExecInfos;

        internal IChangeable<ExpeditionExecInfo> _ExpeditionExecInfos => _expeditionExecInfos;

        /// <summary>
        /// キャラ別のドラマの読み状況
        /// </summary>
        public INotifyItemChangedInventory<ReadDrama> ReadDramas => _readDramas;

        internal IChangeable<ReadDrama> _ReadDramas => _readDramas;

        /// <summary>
        /// キャラ別のヒントの読み状況
        /// </summary>
        public INotifyItemChangedInventory<ReadTips> ReadTips => _readTips;

        internal IChangeable<ReadTips> _ReadTips => _readTips;

        /// <summary>
        /// 拠点モニタがeraアイコンを光らせているかどうか
        /// </summary>
        public INotifyItemChangedItem<bool> IsOpeningRead => _isOpeningRead;

        internal IChangeable<bool> _IsOpeningRead => _isOpeningRead;

        /// <summary>
        /// タイムアタック達成フラグ
        /// </summary>
        public INotifyItemChangedItem<bool> IsAchievedTimeAttack => _isAchievedTimeAttack;

        internal IChangeable<bool> _IsAchievedTimeAttack => _isAchievedTimeAttack;

        /// <summary>
        /// 課金ショップで購入したクーポン情報
        /// </summary>
        public INotifyItemChangedInventory<Id> PurchasedShopMasterIds => _purchasedShopMasterIds;

        internal IChangeable<Id> _PurchasedShopMasterIds => _purchasedShopMasterIds;

        /// <summary>
        /// 課金ショップIDリスト
        /// </summary>
        public INotifyItemChangedInventory<Id> ShopLineupIds => _shopLineupIds;

        internal IChangeable<Id> _ShopLineupIds => _shopLineupIds;

        /// <summary>
        /// ダンジョン表示一覧リスト
        /// </summary>
        public INotifyItemChangedInventory<Id> DungeonLineupIds => _dungeonLineupIds;

        internal IChangeable<Id> _DungeonLineupIds => _dungeonLineupIds;

        /// <summary>
        /// どらま背景ランダム表示解放フラグ
        /// </summary>
        public INotifyItemChangedItem<bool> IsAcquiredBread => _isAcquiredBread;

        internal IChangeable<bool> _IsAcquiredBread => _isAcquiredBread;

        /// <summary>
        /// ダンジョン開放報酬ガチャ開封済み情報
        /// </summary>
        public INotifyItemChangedInventory<Id> OpenedDungeonRewardGiftIds => _openedDungeonRewardGiftIds;

        internal IChangeable<Id> _OpenedDungeonRewardGiftIds => _openedDungeonRewardGiftIds;

        /// <summary>
        /// 単発ガチャ開封済み情報
        /// </summary>
        public INotifyItemChangedInventory<Id> OpenedOneTimeGiftIds => _openedOneTimeGiftIds;

        internal IChangeable<Id> _OpenedOneTimeGiftIds => _openedOneTimeGiftIds;

        /// <summary>
        /// 遊戯場開放報酬ガチャ開封済み情報
        /// </summary>
        public INotifyItemChangedInventory<Id> OpenedGalleryGiftIds => _openedGalleryGiftIds;

        internal IChangeable<Id> _OpenedGalleryGiftIds => _openedGalleryGiftIds;

        /// <summary>
        /// デイリーガチャを開封した日時
        /// </summary>
        public INotifyItemChangedItem<DateTimeOffset> OpenedDailyGiftDateTime => _openedDailyGiftDateTime;

        internal IChangeable<DateTimeOffset> _OpenedDailyGiftDateTime => _openedDailyGiftDateTime;

        /// <summary>
        /// ダンジョンプレイ時間(秒)
        /// </summary>
        public INotifyItemChangedItem<int> TotalDungeonPlayTimeSeconds => _totalDungeonPlayTimeSeconds;

        internal IChangeable<int> _TotalDungeonPlayTimeSeconds => _totalDungeonPlayTimeSeconds;

        /// <summary>
        /// トロフィーを獲得したか
        /// </summary>
        public INotifyItemChangedItem<bool> IsAcquiredTrophy => _isAcquiredTrophy;

        internal IChangeable<bool> _IsAcquiredTrophy => _isAcquiredTrophy;

        /// <summary>
        /// 装備カスタマイズ
        /// </summary>
        public INotifyItemChangedInventory<EquippedHeadgear> EquippedHeadgears => _equippedHeadgears;

        internal IChangeable<EquippedHeadgear> _EquippedHeadgears => _equippedHeadgears;

        /// <summary>
        /// 獲得済み画面アイテムID
        /// </summary>
        public INotifyItemChangedInventory<Id> AcquiredItemIds => _acquiredItemIds;

        internal IChangeable<Id> _AcquiredItemIds => _acquiredItemIds;

        /// <summary>
        /// お気に入りモンスター
        /// </summary>
        public INotifyItemChangedInventory<FavoriteMonster> FavoriteMonsters => _favoriteMonsters;

        internal IChangeable<FavoriteMonster> _FavoriteMonsters => _favoriteMonsters;

        /// <summary>
        /// Every member is a readonly field created once with the repository, so Reset and Change
        /// act on these instances in place. Any reference obtained earlier through a public
        /// property keeps pointing at the live data. Scalars use ItemHolder and collections use
        /// DictionaryInventory, and all of them are constructed with the same true argument.
        /// </summary>
        private readonly ItemHolder<int> _gold = new ItemHolder<int>(true);

        private readonly ItemHolder<int> _medal = new ItemHolder<int>(true);

        private readonly ItemHolder<int> _expeditionTicket = new ItemHolder<int>(true);

        /// <summary>
        /// Every DictionaryInventory element type in this class, Id included, must implement
        /// IIdentifiable, because ToSyncResult passes each inventory to the As overload that
        /// carries that constraint.
        /// </summary>
        private readonly DictionaryInventory<Id> _equippedItemIds = new DictionaryInventory<Id>(true);

        private readonly DictionaryInventory<Item> _baggageItems = new DictionaryInventory<Item>(true);

        private readonly DictionaryInventory<Item> _storehouseItems = new DictionaryInventory<Item>(true);

        private readonly ItemHolder<int?> _latestSelectedCharacterId = new ItemHolder<int?>(true);

        private readonly DictionaryInventory<Id> _unlockedCharacterIds = new DictionaryInventory<Id>(true);

        private readonly DictionaryInventory<ActionRecordDungeon> _dungeonRecords = new DictionaryInventory<
            ActionRecordDungeon>(true);

        private readonly DictionaryInventory<GalleryAchievement> _galleryAchievements = new DictionaryInventory<
            GalleryAchievement>(true);

        private readonly DictionaryInventory<ActionRecordExpedition> _expeditionRecords = new DictionaryInventory<
            ActionRecordExpedition>(true);

        private readonly DictionaryInventory<ExpeditionExecInfo> _expeditionExecInfos = new DictionaryInventory<
            ExpeditionExecInfo>(true);

        private readonly DictionaryInventory<ReadDrama> _readDramas = new DictionaryInventory<ReadDrama>(true);

        private readonly DictionaryInventory<ReadTips> _readTips = new DictionaryInventory<ReadTips>(true);

        private readonly ItemHolder<bool> _isOpeningRead = new ItemHolder<bool>(true);

        private readonly ItemHolder<bool> _isAchievedTimeAttack = new ItemHolder<bool>(true);

        private readonly DictionaryInventory<Id> _purchasedShopMasterIds = new DictionaryInventory<Id>(true);

        private readonly DictionaryInventory<Id> _shopLineupIds = new DictionaryInventory<Id>(true);

        private readonly DictionaryInventory<Id> _dungeonLineupIds = new DictionaryInventory<Id>(true);

        private readonly ItemHolder<bool> _isAcquiredBread = new ItemHolder<bool>(true);

        private readonly DictionaryInventory<Id> _openedDungeonRewardGiftIds = new DictionaryInventory<Id>(true);

        private readonly DictionaryInventory<Id> _openedOneTimeGiftIds = new DictionaryInventory<Id>(true);

        private readonly DictionaryInventory<Id> _openedGalleryGiftIds = new DictionaryInventory<Id>(true);

        private readonly ItemHolder<DateTimeOffset> _openedDailyGiftDateTime = new ItemHolder<DateTimeOffset>(true);

        private readonly ItemHolder<int> _totalDungeonPlayTimeSeconds = new ItemHolder<int>(true);

        private readonly ItemHolder<bool> _isAcquiredTrophy = new ItemHolder<bool>(true);

        private readonly DictionaryInventory<EquippedHeadgear> _equippedHeadgears = new DictionaryInventory<
            EquippedHeadgear>(true);

        private readonly DictionaryInventory<Id> _acquiredItemIds = new DictionaryInventory<Id>(true);

        private readonly DictionaryInventory<FavoriteMonster> _favoriteMonsters = new DictionaryInventory<
            FavoriteMonster>(true);

        /// <summary>
        /// 指定したプロパティに差分を適用します。
        /// </summary>
        public ActionDisposable[] ChangeSyncDifferenceItem(SyncDifferenceItem diff)
        {
            // Applies one diff right away: the target member is changed before this returns, and
            // the ActionDisposable handles come back to the caller undisposed. A PropertyName that
            // matches no member ends in the ArgumentException thrown by Change.
            return Change(diff);
        }

        /// <summary>
        /// 指定したプロパティに差分を適用します。
        /// </summary>
        public IEnumerable<SyncNotification> ChangeSyncDifferenceItem(IEnumerable<SyncDifferenceItem> diffs)
        {
            // Returns a lazy iterator: no diff is applied until the sequence is enumerated, each
            // step applies exactly one diff, and enumerating the result twice applies every diff
            // twice. Diffs that produce no handles yield no SyncNotification, so the output can be
            // shorter than the input. An unknown property name throws during enumeration, after
            // the diffs before it have already been applied.
            return Change(diffs);
        }

        /// <summary>
        /// 仮データの同期を行います。
        /// </summary>
        public void ChangeImmediate(params SyncDifferenceItem[] items)
        {
            // The foreach drives the lazy iterator, and disposal happens inside its body, so each
            // diff's notification is disposed before the next diff is applied. For items A and B
            // the order is: apply A, dispose A's notification, apply B, dispose B's. Called with
            // no arguments, params gives an empty array and nothing happens.
            foreach (var i in Change(items.AsEnumerable()))
                i.Dispose();
        }

        /// <summary>
        /// 全データの更新を通知する場合はこちら。
        /// </summary>
        public void Reset(SyncResult sync)
        {
            // Phase one resets all 29 members from the matching SyncResult property, keeping each
            // returned handle in a local that shadows the internal property of the same name. The
            // explicit type arguments fix the element type for each call. No handle is disposed
            // until every member holds its new state.
            var _Gold = this._Gold.Reset<System.Int32>(sync.Gold, true);
            var _Medal = this._Medal.Reset<System.Int32>(sync.Medal, true);
            var _ExpeditionTicket = this._ExpeditionTicket.Reset<System.Int32>(sync.ExpeditionTicket, true);
            var _EquippedItemIds = this._EquippedItemIds.Reset<BrateVo.DotRike.Id>(sync.EquippedItemIds, true);
            var _BaggageItems = this._BaggageItems.Reset<BrateVo.DotRike.Item>(sync.BaggageItems, true);
            var _StorehouseItems = this._StorehouseItems.Reset<BrateVo.DotRike.Item>(sync.StorehouseItems, true);
            var _LatestSelectedCharacterId =
                this._LatestSelectedCharacterId.Reset<System.Nullable<System.Int32>>(sync.LatestSelectedCharacterId, true);
            var _UnlockedCharacterIds =
                this._UnlockedCharacterIds.Reset<BrateVo.DotRike.Id>(sync.UnlockedCharacterIds, true);
            var _DungeonRecords =
                this._DungeonRecords.Reset<BrateVo.DotRike.ActionRecordDungeon>(sync.DungeonRecords, true);
            var _GalleryAchievements =
                this._GalleryAchievements.Reset<BrateVo.DotRike.GalleryAchievement>(sync.GalleryAchievements, true);
            var _ExpeditionRecords =
                this._ExpeditionRecords.Reset<BrateVo.DotRike.ActionRecordExpedition>(sync.ExpeditionRecords, true);
            var _ExpeditionExecInfos =
                this._ExpeditionExecInfos.Reset<BrateVo.DotRike.ExpeditionExecInfo>(sync.ExpeditionExecInfos, true);
            var _ReadDramas = this._ReadDramas.Reset<BrateVo.DotRike.ReadDrama>(sync.ReadDramas, true);
            var _ReadTips = this._ReadTips.Reset<BrateVo.DotRike.ReadTips>(sync.ReadTips, true);
            var _IsOpeningRead = this._IsOpeningRead.Reset<bool>(sync.IsOpeningRead, true);
            var _IsAchievedTimeAttack = this._IsAchievedTimeAttack.Reset<bool>(sync.IsAchievedTimeAttack, true);
            var _PurchasedShopMasterIds =
                this._PurchasedShopMasterIds.Reset<BrateVo.DotRike.Id>(sync.PurchasedShopMasterIds, true);
            var _ShopLineupIds = this._ShopLineupIds.Reset<BrateVo.DotRike.Id>(sync.ShopLineupIds, true);
            var _DungeonLineupIds = this._DungeonLineupIds.Reset<BrateVo.DotRike.Id>(sync.DungeonLineupIds, true);
            var _IsAcquiredBread = this._IsAcquiredBread.Reset<bool>(sync.IsAcquiredBread, true);
            var _OpenedDungeonRewardGiftIds =
                this._OpenedDungeonRewardGiftIds.Reset<BrateVo.DotRike.Id>(sync.OpenedDungeonRewardGiftIds, true);
            var _OpenedOneTimeGiftIds =
                this._OpenedOneTimeGiftIds.Reset<BrateVo.DotRike.Id>(sync.OpenedOneTimeGiftIds, true);
            var _OpenedGalleryGiftIds =
                this._OpenedGalleryGiftIds.Reset<BrateVo.DotRike.Id>(sync.OpenedGalleryGiftIds, true);
            var _OpenedDailyGiftDateTime =
                this._OpenedDailyGiftDateTime.Reset<System.DateTimeOffset>(sync.OpenedDailyGiftDateTime, true);
            var _TotalDungeonPlayTimeSeconds =
                this._TotalDungeonPlayTimeSeconds.Reset<System.Int32>(sync.TotalDungeonPlayTimeSeconds, true);
            var _IsAcquiredTrophy = this._IsAcquiredTrophy.Reset<bool>(sync.IsAcquiredTrophy, true);
            var _EquippedHeadgears =
                this._EquippedHeadgears.Reset<BrateVo.DotRike.EquippedHeadgear>(sync.EquippedHeadgears, true);
            var _AcquiredItemIds = this._AcquiredItemIds.Reset<BrateVo.DotRike.Id>(sync.AcquiredItemIds, true);
            var _FavoriteMonsters =
                this._FavoriteMonsters.Reset<BrateVo.DotRike.FavoriteMonster>(sync.FavoriteMonsters, true);

            // Phase two disposes only the handles whose IsNull is false, so members whose Reset
            // produced nothing are skipped. Because this runs only after the whole first phase,
            // anything a handle does on Dispose sees the repository fully reset rather than
            // half-updated. An exception thrown by one Dispose leaves the later handles
            // undisposed.
            if (!_Gold.IsNull) _Gold.Dispose();
            if (!_Medal.IsNull) _Medal.Dispose();
            if (!_ExpeditionTicket.IsNull) _ExpeditionTicket.Dispose();
            if (!_EquippedItemIds.IsNull) _EquippedItemIds.Dispose();
            if (!_BaggageItems.IsNull) _BaggageItems.Dispose();
            if (!_StorehouseItems.IsNull) _StorehouseItems.Dispose();
            if (!_LatestSelectedCharacterId.IsNull) _LatestSelectedCharacterId.Dispose();
            if (!_UnlockedCharacterIds.IsNull) _UnlockedCharacterIds.Dispose();
            if (!_DungeonRecords.IsNull) _DungeonRecords.Dispose();
            if (!_GalleryAchievements.IsNull) _GalleryAchievements.Dispose();
            if (!_ExpeditionRecords.IsNull) _ExpeditionRecords.Dispose();
            if (!_ExpeditionExecInfos.IsNull) _ExpeditionExecInfos.Dispose();
            if (!_ReadDramas.IsNull) _ReadDramas.Dispose();
            if (!_ReadTips.IsNull) _ReadTips.Dispose();
            if (!_IsOpeningRead.IsNull) _IsOpeningRead.Dispose();
            if (!_IsAchievedTimeAttack.IsNull) _IsAchievedTimeAttack.Dispose();
            if (!_PurchasedShopMasterIds.IsNull) _PurchasedShopMasterIds.Dispose();
            if (!_ShopLineupIds.IsNull) _ShopLineupIds.Dispose();
            if (!_DungeonLineupIds.IsNull) _DungeonLineupIds.Dispose();
            if (!_IsAcquiredBread.IsNull) _IsAcquiredBread.Dispose();
            if (!_OpenedDungeonRewardGiftIds.IsNull) _OpenedDungeonRewardGiftIds.Dispose();
            if (!_OpenedOneTimeGiftIds.IsNull) _OpenedOneTimeGiftIds.Dispose();
            if (!_OpenedGalleryGiftIds.IsNull) _OpenedGalleryGiftIds.Dispose();
            if (!_OpenedDailyGiftDateTime.IsNull) _OpenedDailyGiftDateTime.Dispose();
            if (!_TotalDungeonPlayTimeSeconds.IsNull) _TotalDungeonPlayTimeSeconds.Dispose();
            if (!_IsAcquiredTrophy.IsNull) _IsAcquiredTrophy.Dispose();
            if (!_EquippedHeadgears.IsNull) _EquippedHeadgears.Dispose();
            if (!_AcquiredItemIds.IsNull) _AcquiredItemIds.Dispose();
            if (!_FavoriteMonsters.IsNull) _FavoriteMonsters.Dispose();
        }

        /// <summary>
        /// 指定したプロパティにアクセスします。
        /// </summary>
        internal IChangeable<T> GetChangeable<T>(SyncRepositoryProperties prop)
        {
            // Looks a member up by enum and casts the public property with as. When T matches a
            // type the object implements, this yields the same instance the internal property
            // exposes; otherwise as gives null instead of throwing.
            switch (prop)
            {
                case SyncRepositoryProperties.Gold:
                    // Gold is typed INotifyItemChangedItem<int>, yet the object behind it is
                    // _gold, which _Gold shows to be an IChangeable<int>. So
                    // GetChangeable<int>(SyncRepositoryProperties.Gold) returns that holder,
                    // letting internal callers reach it by enum instead of by string.
                    return Gold as IChangeable<T>;
                case SyncRepositoryProperties.Medal:
                    return Medal as IChangeable<T>;
                case SyncRepositoryProperties.ExpeditionTicket:
                    return ExpeditionTicket as IChangeable<T>;
                case SyncRepositoryProperties.EquippedItemIds:
                    return EquippedItemIds as IChangeable<T>;
                case SyncRepositoryProperties.BaggageItems:
                    return BaggageItems as IChangeable<T>;
                case SyncRepositoryProperties.StorehouseItems:
                    return StorehouseItems as IChangeable<T>;
                case SyncRepositoryProperties.LatestSelectedCharacterId:
                    return LatestSelectedCharacterId as IChangeable<T>;
                case SyncRepositoryProperties.UnlockedCharacterIds:
                    return UnlockedCharacterIds as IChangeable<T>;
                case SyncRepositoryProperties.DungeonRecords:
                    return DungeonRecords as IChangeable<T>;
                case SyncRepositoryProperties.GalleryAchievements:
                    return GalleryAchievements as IChangeable<T>;
                case SyncRepositoryProperties.ExpeditionRecords:
                    return ExpeditionRecords as IChangeable<T>;
                case SyncRepositoryProperties.ExpeditionExecInfos:
                    return ExpeditionExecInfos as IChangeable<T>;
                case SyncRepositoryProperties.ReadDramas:
                    return ReadDramas as IChangeable<T>;
                case SyncRepositoryProperties.ReadTips:
                    // The property shares its name with the ReadTips type, so this. makes explicit
                    // that the member, not the type, is meant. ToSyncResult does the same.
                    return this.ReadTips as IChangeable<T>;
                case SyncRepositoryProperties.IsOpeningRead:
                    return IsOpeningRead as IChangeable<T>;
                case SyncRepositoryProperties.IsAchievedTimeAttack:
                    return IsAchievedTimeAttack as IChangeable<T>;
                case SyncRepositoryProperties.PurchasedShopMasterIds:
                    return PurchasedShopMasterIds as IChangeable<T>;
                case SyncRepositoryProperties.ShopLineupIds:
                    return ShopLineupIds as IChangeable<T>;
                case SyncRepositoryProperties.DungeonLineupIds:
                    return DungeonLineupIds as IChangeable<T>;
                case SyncRepositoryProperties.IsAcquiredBread:
                    return IsAcquiredBread as IChangeable<T>;
                case SyncRepositoryProperties.OpenedDungeonRewardGiftIds:
                    return OpenedDungeonRewardGiftIds as IChangeable<T>;
                case SyncRepositoryProperties.OpenedOneTimeGiftIds:
                    return OpenedOneTimeGiftIds as IChangeable<T>;
                case SyncRepositoryProperties.OpenedGalleryGiftIds:
                    return OpenedGalleryGiftIds as IChangeable<T>;
                case SyncRepositoryProperties.OpenedDailyGiftDateTime:
                    return OpenedDailyGiftDateTime as IChangeable<T>;
                case SyncRepositoryProperties.TotalDungeonPlayTimeSeconds:
                    return TotalDungeonPlayTimeSeconds as IChangeable<T>;
                case SyncRepositoryProperties.IsAcquiredTrophy:
                    return IsAcquiredTrophy as IChangeable<T>;
                case SyncRepositoryProperties.EquippedHeadgears:
                    return EquippedHeadgears as IChangeable<T>;
                case SyncRepositoryProperties.AcquiredItemIds:
                    return AcquiredItemIds as IChangeable<T>;
                case SyncRepositoryProperties.FavoriteMonsters:
                    return FavoriteMonsters as IChangeable<T>;
                default:
                    // Any enum value without a case, such as an integer cast to
                    // SyncRepositoryProperties that names no member, throws a plain Exception with
                    // no message.
                    throw new Exception();
            }
        }

        /// <summary>
        /// Single-diff router shared by ChangeSyncDifferenceItem, ChangeImmediate and the lazy
        /// iterator below. It applies the change at once and never disposes what it returns.
        /// </summary>
        private ActionDisposable[] Change(SyncDifferenceItem diff)
        {
            // Dispatches on the string name, which must match the member name exactly, case
            // included: "Gold" reaches _gold, while "gold" falls through every case. Each case
            // names the element type so the Change call is typed to that member, and its handles
            // are passed straight back.
            switch (diff.PropertyName)
            {
                case ("Gold"):
                    return _Gold.Change<int>(diff.Difference);
                case ("Medal"):
                    return _Medal.Change<int>(diff.Difference);
                case ("ExpeditionTicket"):
                    return _ExpeditionTicket.Change<int>(diff.Difference);
                case ("EquippedItemIds"):
                    return _EquippedItemIds.Change<Id>(diff.Difference);
                case ("BaggageItems"):
                    return _BaggageItems.Change<Item>(diff.Difference);
                case ("StorehouseItems"):
                    return _StorehouseItems.Change<Item>(diff.Difference);
                case ("LatestSelectedCharacterId"):
                    return _LatestSelectedCharacterId.Change<int?>(diff.Difference);
                case ("UnlockedCharacterIds"):
                    return _UnlockedCharacterIds.Change<Id>(diff.Difference);
                case ("DungeonRecords"):
                    return _DungeonRecords.Change<ActionRecordDungeon>(diff.Difference);
                case ("GalleryAchievements"):
                    return _GalleryAchievements.Change<GalleryAchievement>(diff.Difference);
                case ("ExpeditionRecords"):
                    return _ExpeditionRecords.Change<ActionRecordExpedition>(diff.Difference);
                case ("ExpeditionExecInfos"):
                    return _ExpeditionExecInfos.Change<ExpeditionExecInfo>(diff.Difference);
                case ("ReadDramas"):
                    return _ReadDramas.Change<ReadDrama>(diff.Difference);
                case ("ReadTips"):
                    return _ReadTips.Change<ReadTips>(diff.Difference);
                case ("IsOpeningRead"):
                    return _IsOpeningRead.Change<bool>(diff.Difference);
                case ("IsAchievedTimeAttack"):
                    return _IsAchievedTimeAttack.Change<bool>(diff.Difference);
                case ("PurchasedShopMasterIds"):
                    return _PurchasedShopMasterIds.Change<Id>(diff.Difference);
                case ("ShopLineupIds"):
                    return _ShopLineupIds.Change<Id>(diff.Difference);
                case ("DungeonLineupIds"):
                    return _DungeonLineupIds.Change<Id>(diff.Difference);
                case ("IsAcquiredBread"):
                    return _IsAcquiredBread.Change<bool>(diff.Difference);
                case ("OpenedDungeonRewardGiftIds"):
                    return _OpenedDungeonRewardGiftIds.Change<Id>(diff.Difference);
                case ("OpenedOneTimeGiftIds"):
                    return _OpenedOneTimeGiftIds.Change<Id>(diff.Difference);
                case ("OpenedGalleryGiftIds"):
                    return _OpenedGalleryGiftIds.Change<Id>(diff.Difference);
                case ("OpenedDailyGiftDateTime"):
                    return _OpenedDailyGiftDateTime.Change<DateTimeOffset>(diff.Difference);
                case ("TotalDungeonPlayTimeSeconds"):
                    return _TotalDungeonPlayTimeSeconds.Change<int>(diff.Difference);
                case ("IsAcquiredTrophy"):
                    return _IsAcquiredTrophy.Change<bool>(diff.Difference);
                case ("EquippedHeadgears"):
                    return _EquippedHeadgears.Change<EquippedHeadgear>(diff.Difference);
                case ("AcquiredItemIds"):
                    return _AcquiredItemIds.Change<Id>(diff.Difference);
                case ("FavoriteMonsters"):
                    return _FavoriteMonsters.Change<FavoriteMonster>(diff.Difference);
            }

            // Reached only when no case returned. The message carries the bad name, so "gold"
            // produces "gold property is not found."
            throw new ArgumentException(diff.PropertyName + " property is not found.");
        }

        internal IEnumerable<SyncNotification> Change(IEnumerable<SyncDifferenceItem> diffs)
        {
            // Iterator body: nothing here runs until the caller enumerates, and each diff is
            // applied and checked before the next one is read from diffs.
            foreach (var diff in diffs)
            {
                var changes = Change(diff);
                // Diffs that yield an empty handle array produce no notification. With three diffs
                // where the second returns no handles, the caller receives two SyncNotification
                // values, carrying the first and third property names.
                if (changes.Length != 0)
                    yield return new SyncNotification(diff.PropertyName, changes);
            }
        }

        /// <summary>
        /// Unlike the public Reset(SyncResult), both overloads taking SyncDataItem are internal,
        /// and this one touches a single named member instead of all 29.
        /// </summary>
        internal ActionDisposable[] Reset(SyncDataItem reset)
        {
            // Routes a full data item by name the same way the diff overload does, but passes
            // reset.Item instead of a difference into the same Change calls. Names and types must
            // line up with the cases there, and an unmatched name throws ArgumentException.
            switch (reset.PropertyName)
            {
                case ("Gold"):
                    return _Gold.Change<int>(reset.Item);
                case ("Medal"):
                    return _Medal.Change<int>(reset.Item);
                case ("ExpeditionTicket"):
                    return _ExpeditionTicket.Change<int>(reset.Item);
                case ("EquippedItemIds"):
                    return _EquippedItemIds.Change<Id>(reset.Item);
                case ("BaggageItems"):
                    return _BaggageItems.Change<Item>(reset.Item);
                case ("StorehouseItems"):
                    return _StorehouseItems.Change<Item>(reset.Item);
                case ("LatestSelectedCharacterId"):
                    return _LatestSelectedCharacterId.Change<int?>(reset.Item);
                case ("UnlockedCharacterIds"):
                    return _UnlockedCharacterIds.Change<Id>(reset.Item);
                case ("DungeonRecords"):
                    return _DungeonRecords.Change<ActionRecordDungeon>(reset.Item);
                case ("GalleryAchievements"):
                    return _GalleryAchievements.Change<GalleryAchievement>(reset.Item);
                case ("ExpeditionRecords"):
                    return _ExpeditionRecords.Change<ActionRecordExpedition>(reset.Item);
                case ("ExpeditionExecInfos"):
                    return _ExpeditionExecInfos.Change<ExpeditionExecInfo>(reset.Item);
                case ("ReadDramas"):
                    return _ReadDramas.Change<ReadDrama>(reset.Item);
                case ("ReadTips"):
                    return _ReadTips.Change<ReadTips>(reset.Item);
                case ("IsOpeningRead"):
                    return _IsOpeningRead.Change<bool>(reset.Item);
                case ("IsAchievedTimeAttack"):
                    return _IsAchievedTimeAttack.Change<bool>(reset.Item);
                case ("PurchasedShopMasterIds"):
                    return _PurchasedShopMasterIds.Change<Id>(reset.Item);
                case ("ShopLineupIds"):
                    return _ShopLineupIds.Change<Id>(reset.Item);
                case ("DungeonLineupIds"):
                    return _DungeonLineupIds.Change<Id>(reset.Item);
                case ("IsAcquiredBread"):
                    return _IsAcquiredBread.Change<bool>(reset.Item);
                case ("OpenedDungeonRewardGiftIds"):
                    return _OpenedDungeonRewardGiftIds.Change<Id>(reset.Item);
                case ("OpenedOneTimeGiftIds"):
                    return _OpenedOneTimeGiftIds.Change<Id>(reset.Item);
                case ("OpenedGalleryGiftIds"):
                    return _OpenedGalleryGiftIds.Change<Id>(reset.Item);
                case ("OpenedDailyGiftDateTime"):
                    return _OpenedDailyGiftDateTime.Change<DateTimeOffset>(reset.Item);
                case ("TotalDungeonPlayTimeSeconds"):
                    return _TotalDungeonPlayTimeSeconds.Change<int>(reset.Item);
                case ("IsAcquiredTrophy"):
                    return _IsAcquiredTrophy.Change<bool>(reset.Item);
                case ("EquippedHeadgears"):
                    return _EquippedHeadgears.Change<EquippedHeadgear>(reset.Item);
                case ("AcquiredItemIds"):
                    return _AcquiredItemIds.Change<Id>(reset.Item);
                case ("FavoriteMonsters"):
                    return _FavoriteMonsters.Change<FavoriteMonster>(reset.Item);
            }

            throw new ArgumentException(reset.PropertyName + " property is not found.");
        }

        internal IEnumerable<SyncNotification> Reset(IEnumerable<SyncDataItem> resets)
        {
            // Lazy like the diff version: each item is applied only when the iterator advances,
            // and items whose Reset returns no handles are left out of the output.
            foreach (var reset in resets)
            {
                var changes = Reset(reset);
                if (changes.Length != 0)
                    yield return new SyncNotification(reset.PropertyName, changes);
            }
        }

        /// <summary>
        /// SyncResultを作成します。
        /// </summary>
        public SyncResult ToSyncResult()
        {
            // Builds the snapshot positionally, so the 29 arguments must stay in the order of
            // SyncResult's constructor parameters. Swapping two members of the same type would
            // still compile and silently exchange their data. Scalar members pass their current
            // Item, and inventories are copied into new arrays.
            var c = new SyncResult(
                As(Gold),
                As(Medal),
                As(ExpeditionTicket),
                As(EquippedItemIds),
                As(BaggageItems),
                As(StorehouseItems),
                As(LatestSelectedCharacterId),
                As(UnlockedCharacterIds),
                As(DungeonRecords),
                As(GalleryAchievements),
                As(ExpeditionRecords),
                As(ExpeditionExecInfos),
                As(ReadDramas),
                As(this.ReadTips),
                As(IsOpeningRead),
                As(IsAchievedTimeAttack),
                As(PurchasedShopMasterIds),
                As(ShopLineupIds),
                As(DungeonLineupIds),
                As(IsAcquiredBread),
                As(OpenedDungeonRewardGiftIds),
                As(OpenedOneTimeGiftIds),
                As(OpenedGalleryGiftIds),
                As(OpenedDailyGiftDateTime),
                As(TotalDungeonPlayTimeSeconds),
                As(IsAcquiredTrophy),
                As(EquippedHeadgears),
                As(AcquiredItemIds),
                As(FavoriteMonsters)
            );
            return c;
        }

        /// <summary>
        /// The As overloads are chosen by the static type of each property: INotifyItemChangedItem
        /// members go to this scalar version, and INotifyItemChangedInventory members go to the
        /// array version at the end of the class.
        /// </summary>
        private static T As<T>(INotifyItemChangedItem<T> diff)
        {
            // Returns the holder's current value. Every scalar member here is a value type (int,
            // int?, bool or DateTimeOffset), so the SyncResult gets its own copy.
            return diff.Item;
        }

        private static T[] As<T>(INotifyItemChanged<T> diffs) where T : IIdentifiable
        {
            return new T[0];
        }

        private static T[] As<T>(INotifyItemChangedInventory<T> diffs) where T : IIdentifiable
        {
            // Reads the elements through IInventory and copies them into a new array with ToArray,
            // so later changes to the inventory do not alter the returned array. If the object
            // does not implement IInventory, or its Items is null, the ?. chain returns null
            // instead of an empty array.
            return (diffs as IInventory<T>)?.Items?.ToArray();
        }
    }
}
