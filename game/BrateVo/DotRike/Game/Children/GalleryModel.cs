/*
 * Keeps the player's gallery and collection-book state in the sync repository and turns gameplay
 * results into repository changes. Reads combine master data from Masters with stored achievements
 * to give counts, tamed enemies and unclaimed rewards. Writes go through
 * Repository.ChangeImmediate with SyncDifferenceItem entries named after the target repository
 * property, and most are followed by Parent.SaveSyncResult. The Create methods build achievements
 * and attach the master repository to them. AddGalleryAchievements then merges them into stored
 * entries and may extend the favourite monsters list. Debug methods bulk-unlock, remove or untame
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Inventories;
using GeneratedCommon.Dependency;
using GeneratedCommon.Repository;

namespace BrateVo.DotRike.Game.Children
{
    public class GalleryModel : ChildModelBase
    {
        /// <summary>
        /// Both properties are read from Parent on every access, so the model keeps no repository
        /// reference of its own.
        /// </summary>
        private MasterRepository Masters => Parent.Masters;
        private SyncRepository Repository => Parent.Repository;

        public INotifyItemChangedInventory<GalleryAchievement> GalleryAchievements => Repository.GalleryAchievements;
        /// <summary>
        /// Each stored Id is projected to its int Value; GetGalleryRewards and OpenGalleryReward
        /// check gift master ids against this set.
        /// </summary>
        public IEnumerable<int> OpenedGalleryGiftIds => Repository.OpenedGalleryGiftIds.Items.Select(x => x.Value);

        /// <summary>お気に入りのモンスター一覧 (GalleryMasterId)</summary>
        public IEnumerable<int> FavoriteMonsters => Repository.FavoriteMonsters.Items.Select(x => x.GalleryMasterId);

        // ======================================
        // 絶対に同期タイミング以外で呼ぶな !!!!!
        // ======================================
        public void UpdateFavoriteMonsters(IEnumerable<int> galleryMasterIds)
        {
            // The given ids become the content of a single Reset change, so the stored list ends
            // up as exactly these ids; the result is then persisted.
            Repository.ChangeImmediate(CreateFavoriteMonstersSyncDifferenceItem(galleryMasterIds));
            Parent.SaveSyncResult();
        }

        private SyncDifferenceItem CreateFavoriteMonstersSyncDifferenceItem(IEnumerable<int> galleryMasterIds)
        {
            // ToArray builds the FavoriteMonster objects once, so the instances that SetRepository
            // attaches are the ones the Reset stores.
            var items = galleryMasterIds.Select(x => new FavoriteMonster(x)).ToArray();
            // Each FavoriteMonster gets the master repository attached before it goes into the
            // change.
            items.SetRepository<FavoriteMonster, MasterRepository>(Masters);
            // The change names its target inventory by property name, the same convention every
            // write in this class follows.
            return new SyncDifferenceItem(nameof(Repository.FavoriteMonsters), InventoryItemChangedArg.Reset(items));
        }

        /// <summary>指定したタイプの飼いならしている敵一覧</summary>
        public IEnumerable<GalleryMasterEnemy> GetTameEnemies(EnemyType type) =>
            GetAllTamedEnemies().Where(x => x.EnemyMaster.Type == type).Select(x => (GalleryMasterEnemy)x.GalleryMaster);

        /// <summary>飼いならしている敵一覧</summary>
        public IEnumerable<GalleryAchievementEnemy> GetAllTamedEnemies() =>
            GalleryAchievements.Items.OfType<GalleryAchievementEnemy>().Where(x => x.IsTamed && !x.EnemyMaster.IsBoss);

        /// <summary>指定した敵を持つ. ギャラリーマスターを返す</summary>
        public GalleryMasterEnemy FindGalleryMasterEnemy(int enemyMasterId) =>
            Masters.Gallerys.OfType<GalleryMasterEnemy>().FirstOrDefault(x => x.EnemyMasterIds.Contains(enemyMasterId));

        /// <summary>指定した敵を飼いならしているか？</summary>
        public bool IsTamedEnemy(int enemyMasterId) =>
            GalleryAchievements.Items.OfType<GalleryAchievementEnemy>().Any(x => ((GalleryMasterEnemy)x.GalleryMaster).EnemyMasterIds.Contains(enemyMasterId) && x.IsTamed);

        /// <summary>この図鑑は何件登録できるか (累計)</summary>
        public int GetGalleryTotalCount()
        {
            // Gives the maximum number of registrations. A non-enemy master adds 1. An enemy
            // master adds 2 if its first enemy master drops crystals, otherwise 1. Example: 3 item
            // masters and 2 enemy masters, one of which drops crystals, give 3 + 1 + 2 = 6.
            var count = 0;
            foreach (var master in Masters.Gallerys)
            {
                if (master.Discriminator == GalleryMasterType.Enemy)
                {
                    // Only the first enemy master in the gallery decides, and First requires the
                    // list to be non-empty.
                    count += (master.As<GalleryMasterEnemy>().EnemyMasters.First().IsDropCrystal == false) ? 1 : 2; // クリスタルのある敵だけ2件登録できる
                }
                else
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>この図鑑は何件登録できたか</summary>
        public int GetGalleryCurrentCount()
        {
            // This mirrors GetGalleryTotalCount but over stored achievements. An enemy entry with
            // at least one crystal drop counts 2, whatever the drop count, so a
            // CrystalDroppedCount of 3 still adds 2. Any other entry counts 1.
            var count = 0;
            foreach (var ach in Repository.GalleryAchievements.Items)
            {
                if (ach.Discriminator == GalleryAchievementType.Enemy)
                {
                    count += (ach.As<GalleryAchievementEnemy>().CrystalDroppedCount > 0) ? 2 : 1; // クリスタルのある敵は2件
                }
                else
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>飼いならせる敵の総数</summary>
        public int GetCanTameCount()
        {
            // Only the first enemy master of each enemy gallery decides whether it counts as
            // capturable.
            return Masters.Gallerys.OfType<GalleryMasterEnemy>().Count(x => x.EnemyMasters.First().CanCapture);
        }
        /// <summary>飼いならした敵の数</summary>
        public int GetTamedCount()
        {
            // Boss enemies are excluded, because GetAllTamedEnemies filters them out.
            return GetAllTamedEnemies().Count();
        }
        /// <summary>これまでに倒した数 (累計/フォーエバー)</summary>
        public int GetDefeatedEnemyTotalCount()
        {
            // Counts enemy galleries killed at least once, not total kills. Entries with
            // KilledCount 5 and 1 give 2.
            var count = 0;
            foreach (var ach in Repository.GalleryAchievements.Items)
            {
                if (ach.Discriminator != GalleryAchievementType.Enemy)
                {
                    continue;
                }
                count += (((GalleryAchievementEnemy)ach).KilledCount > 0) ? 1 : 0;
            }
            return count;
        }

        /// <summary>
        /// 達成済みの図鑑報酬やギャラリー報酬配布数を返す
        /// </summary>
        public IEnumerable<GalleryReward> GetGalleryRewards()
        {
            // This is an iterator, so this count is read when enumeration starts, not when the
            // method is called.
            var currentGalleryCount = GetGalleryCurrentCount();

            foreach (var reward in Masters.GallerySettingMaster.GalleryRewards)
            {
                if (currentGalleryCount >= reward.Count)
                {
                    // A default Id from the lookup means the gift has not been opened yet.
                    var isClaimed = Repository.OpenedGalleryGiftIds.GetItem(reward.GiftMasterId.ToIdentity()) != default(Id);

                    if (isClaimed == false)
                    {
                        yield return reward;
                    }
                }
            }

            // Ranch rewards are gated on the count of tamed non-boss enemies rather than the
            // gallery count. Example: 4 tamed enemies do not reach a reward with Count 5. Both
            // reward lists are checked against the same opened-gift set.
            var currentTamedCount = GetAllTamedEnemies().Count();

            foreach (var reward in Masters.GallerySettingMaster.RanchRewards)
            {
                if (currentTamedCount >= reward.Count)
                {
                    var isClaimed = Repository.OpenedGalleryGiftIds.GetItem(reward.GiftMasterId.ToIdentity()) != default(Id);

                    if (isClaimed == false)
                    {
                        yield return reward;
                    }
                }
            }
        }

        public void OpenGalleryReward(int giftMasterId)
        {
            // An already opened gift is a no-op, so repeated calls grant its items only once.
            if (Repository.OpenedGalleryGiftIds.Items.Any(x => x.Value == giftMasterId))
            {
                return;
            }

            // An unknown gift id records nothing and grants nothing.
            var gift = Masters.GetGift(giftMasterId);

            if (gift == null)
            {
                return;
            }

            // The gift id is recorded first, then the gift's items are handed to ItemModel for the
            // storehouse.
            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.OpenedGalleryGiftIds), InventoryItemChangedArg.Add(new Id(giftMasterId))));
            Parent.ItemModel.AddStorehouseItems(gift.Items);
        }

        /// <summary>ギャラリー報酬の総数</summary>
        public int GetTotalGalleryRewardCount()
        {
            // Only GalleryRewards are counted; RanchRewards are left out.
            return Masters.GallerySettingMaster.GalleryRewards.Count();
        }


        /// <summary>ギャラリー敵</summary>
        public GalleryAchievementEnemy CreateGalleryAchievementEnemy(int enemyMasterId, int killedCount = 0, int crystalDroppedCount = 0, bool isTamed = false)
        {
            // The first gallery master listing this enemy id is used. When none lists it, the
            // result is null.
            var galleryMaster = Masters.Gallerys.OfType<GalleryMasterEnemy>().FirstOrDefault(x => x.EnemyMasterIds.Contains(enemyMasterId));
            if (galleryMaster == null)
            {
                return null;
            }

            return CreateGalleryAchievementEnemy(galleryMaster.Id, enemyMasterId, killedCount, crystalDroppedCount, isTamed);
        }
        public GalleryAchievementEnemy CreateGalleryAchievementEnemy(int galleryMasterId, int enemyMasterId, int killedCount = 0, int crystalDroppedCount = 0, bool isTamed = false)
        {
            // Attaches Masters to the new achievement, as every creation path in this class does
            // before an achievement is used.
            var achievement = new GalleryAchievementEnemy(galleryMasterId, enemyMasterId, killedCount, crystalDroppedCount, isTamed);
            achievement.SetRepository(Masters);
            return achievement;
        }
        /// <summary>ギャラリーアイテム</summary>
        private GalleryMaster GetGalleryMaster(int itemMasterId)
        {
            // アイテム or 装備IDからギャラリーマスターを検索
            var item = Masters.Gallerys.OfType<GalleryMasterItem>().FirstOrDefault(x => x.ItemMasterIds.Contains(itemMasterId));
            // Item galleries are searched before equipment galleries, so an id listed in both
            // resolves to the item gallery.
            if (item != null)
            {
                return item;
            }
            var equipment = Masters.Gallerys.OfType<GalleryMasterEquipment>().FirstOrDefault(x => x.ItemMasterIds.Contains(itemMasterId));
            if (equipment != null)
            {
                return equipment;
            }
            // 該当がなければ nullを返す
            return null;
        }
        internal IEnumerable<GalleryAchievement> CreateGalleryAchievementItems(IEnumerable<int> itemMasterIds, bool isAcquired = false)
        {
            // The method is lazy, and ids with no matching gallery master are skipped without
            // notice.
            foreach (var itemMasterId in itemMasterIds)
            {
                var achievement = CreateGalleryAchievementItem(itemMasterId, isAcquired: true);
                if (achievement != null)
                {
                    yield return achievement;
                }
            }
        }
        public GalleryAchievementItem CreateGalleryAchievementItem(int itemMasterId, bool isAcquired = false)
        {
            // Returns null when neither an item gallery nor an equipment gallery lists the id.
            var galleryMaster = GetGalleryMaster(itemMasterId);
            if (galleryMaster == null)
            {
                return null;
            }
            return CreateGalleryAchievementItem(galleryMaster.Id, itemMasterId, isAcquired);
        }
        public GalleryAchievementItem CreateGalleryAchievementItem(int galleryMasterId, int itemMasterId, bool isAcquired = false)
        {
            var achievement = new GalleryAchievementItem(galleryMasterId, itemMasterId, isAcquired);
            achievement.SetRepository(Masters);
            return achievement;
        }
        public GalleryAchievementItem CreateGalleryAchievementItem(GalleryMaster galleryMaster, bool isAcquired = false)
        {
            // The cast is chosen by Discriminator. Any master that is not an Item is cast to
            // GalleryMasterEquipment, and that cast throws for an enemy master.
            var itemMasterId = galleryMaster.Discriminator == GalleryMasterType.Item ? ((GalleryMasterItem)galleryMaster).ItemMasterId : ((GalleryMasterEquipment)galleryMaster).ItemMasterId;
            var achievement = new GalleryAchievementItem(galleryMaster.Id, itemMasterId, isAcquired);
            achievement.SetRepository(Masters);
            return achievement;
        }

        /// <summary>ギャラリー情報更新</summary>
        public void AddGalleryAchievements(IEnumerable<GalleryAchievement> galleryAchievement)
        {
            // Both sequences are lazy. ToArray enumerates the achievement merge first, so the
            // favourite check runs after existing entries have been mutated but before
            // ChangeImmediate adds the new ones.
            var favoriteMonstersItems = GetFavoriteMonstersSyncDifferenceItem(galleryAchievement);
            var items = GetGalleryAchievementSyncDifferenceItems(galleryAchievement).Concat(favoriteMonstersItems).ToArray();
            // Nothing is written or saved when the batch produces no changes.
            if (items.Any())
            {
                Repository.ChangeImmediate(items);
                Parent.SaveSyncResult();
            }
        }
        internal IEnumerable<SyncDifferenceItem> GetGalleryAchievementSyncDifferenceItems(IEnumerable<GalleryAchievement> galleryAchievement)
        {
            var added = new Dictionary<int, GalleryAchievement>(); // galleries new in this batch: later entries count into them
            foreach (var achievement in galleryAchievement)
            {
                // The repository is checked first, then entries added earlier in this batch.
                // Example: two entries for gallery 7, neither stored, give an Add for the first.
                // The second is merged into that same object and yields an Update of it.
                var currentAchievement = Repository.GalleryAchievements.GetItem(achievement.GalleryMasterId.ToIdentity()) ?? added.GetValueOrDefault(achievement.GalleryMasterId);
                if (currentAchievement != null)
                {
                    if (currentAchievement.Discriminator == GalleryAchievementType.Enemy)
                    {
                        // Kill and crystal counts are summed and the tamed flag is OR-ed, directly
                        // on the stored or batched object. An enemy entry always yields an Update,
                        // even when it adds zero.
                        currentAchievement.As<GalleryAchievementEnemy>().KilledCount += achievement.As<GalleryAchievementEnemy>().KilledCount;
                        currentAchievement.As<GalleryAchievementEnemy>().CrystalDroppedCount += achievement.As<GalleryAchievementEnemy>().CrystalDroppedCount;
                        currentAchievement.As<GalleryAchievementEnemy>().IsTamed |= achievement.As<GalleryAchievementEnemy>().IsTamed;
                        yield return new SyncDifferenceItem(nameof(Repository.GalleryAchievements), InventoryItemChangedArg.Update(currentAchievement));
                    }
                    else
                    {
                        // An item entry is only reported when its acquired flag differs from the
                        // stored one, which then takes the new flag.
                        if (currentAchievement.As<GalleryAchievementItem>().IsAcquired != achievement.As<GalleryAchievementItem>().IsAcquired)
                        {
                            currentAchievement.As<GalleryAchievementItem>().IsAcquired = achievement.As<GalleryAchievementItem>().IsAcquired;
                            yield return new SyncDifferenceItem(nameof(Repository.GalleryAchievements), InventoryItemChangedArg.Update(currentAchievement));
                        }
                    }
                }
                else
                {
                    // The passed object itself is kept, so later entries in the batch merge into
                    // the instance already sent as an Add.
                    added[achievement.GalleryMasterId] = achievement;
                    yield return new SyncDifferenceItem(nameof(Repository.GalleryAchievements), InventoryItemChangedArg.Add(achievement));
                }
            }
        }
        private IEnumerable<SyncDifferenceItem> GetFavoriteMonstersSyncDifferenceItem(IEnumerable<GalleryAchievement> galleryAchievement)
        {
            // A tamed enemy from the batch becomes a favourite only when several conditions hold.
            // Current plus new favourites must be below the maximum, the tamed count must be below
            // the maximum, and the id must not already be present. Example: max 3, one favourite,
            // 2 tamed enemies, three new tamed ids: the first two are added, and the third stops
            // at 1 + 2 = 3.
            var maxFavoriteCount = Masters.GallerySettingMaster.FavoriteMaxCount;
            var favorites = FavoriteMonsters.ToArray();
            var newFavorites = new List<int>();

            // The tamed count is computed once, so it stays the same for every entry in the loop.
            var tamedCount = GetAllTamedEnemies().Count();
            foreach (var settable in galleryAchievement.OfType<GalleryAchievementEnemy>())
            {
                var favoriteSetCount = newFavorites.Count() + favorites.Length;
                if (settable.IsTamed && favoriteSetCount < maxFavoriteCount && tamedCount < maxFavoriteCount && !favorites.Contains(settable.GalleryMasterId) && !newFavorites.Contains(settable.GalleryMasterId))
                {
                    newFavorites.Add(settable.GalleryMasterId);
                }
            }

            if (!newFavorites.Any())
            {
                yield break;
            }

            // The Reset holds the current favourites followed by the new ids.
            yield return CreateFavoriteMonstersSyncDifferenceItem(favorites.Concat(newFavorites));
        }

        public void DebugUnlockAllEnemyAchievements(bool isUnlockCrystal, bool isTamed)
        {
            // For each gallery master, a missing entry is created and Added, and an existing entry
            // is Updated; all changes are applied together at the end.
            var items = new List<SyncDifferenceItem>();
            foreach (var gallery in Masters.Gallerys)
            {
                var ach = Repository.GalleryAchievements.GetItem(gallery.Id.ToIdentity());
                if (ach == null)
                {
                    switch (gallery.Discriminator)
                    {
                        case GalleryMasterType.Enemy:
                            // 単純にこのギャラリーにある敵はすべて討伐済みとする。
                            var enemyMaster = ((GalleryMasterEnemy)gallery).EnemyMasters.First();
                            // New enemy entries start with one kill and no crystals. They are
                            // tamed only when requested and the first enemy master can be
                            // captured.
                            ach = new GalleryAchievementEnemy(gallery.Id, enemyMaster.Id, 1, 0, isTamed && enemyMaster.CanCapture);
                            break;
                        case GalleryMasterType.Item:
                            ach = new GalleryAchievementItem(gallery.Id, ((GalleryMasterItem)gallery).ItemMasterId, true);
                            break;
                        case GalleryMasterType.Equipment:
                            ach = new GalleryAchievementItem(gallery.Id, ((GalleryMasterEquipment)gallery).ItemMasterId, true);
                            break;
                    }
                    ach.SetRepository(Masters);
                    items.Add(new SyncDifferenceItem(nameof(Repository.GalleryAchievements), InventoryItemChangedArg.Add(ach)));
                }
                else
                {
                    // テイム済みでなければテイム状態にする
                    if (gallery.Discriminator == GalleryMasterType.Enemy && isTamed && ((GalleryMasterEnemy)gallery).EnemyMasters.First().CanCapture)
                    {
                        ((GalleryAchievementEnemy)ach).IsTamed = true;
                    }
                    // An existing entry is listed for Update even when nothing on it changed.
                    items.Add(new SyncDifferenceItem(nameof(Repository.GalleryAchievements), InventoryItemChangedArg.Update(ach)));
                }

                // クリスタルのある敵は全クリスタル取得済みとする
                if (gallery.Discriminator == GalleryMasterType.Enemy && isUnlockCrystal)
                {
                    // The crystal count is raised on the same ach object after its change item was
                    // listed. An existing entry gains one more crystal on each call.
                    var galleryEnemy = (GalleryAchievementEnemy)ach;
                    if (galleryEnemy.EnemyMaster.IsDropCrystal)
                    {
                        galleryEnemy.CrystalDroppedCount += 1;
                    }
                }
            }
            // The whole batch goes in one ChangeImmediate call and is saved once.
            Repository.ChangeImmediate(items.ToArray());
            Parent.SaveSyncResult();
        }
        public void DebugLockAllEnemyAchievements()
        {
            var items = new List<SyncDifferenceItem>();
            // Every stored achievement is removed, item and equipment entries included.
            foreach (var ach in Repository.GalleryAchievements.Items)
            {
                var item = new SyncDifferenceItem(nameof(Repository.GalleryAchievements), InventoryItemChangedArg.Remove(ach));
                items.Add(item);
            }

            Repository.ChangeImmediate(items.ToArray());
            Parent.SaveSyncResult();
        }
        public void DebugReleaseAllEnemies()
        {
            var items = new List<SyncDifferenceItem>();
            foreach (var ach in Repository.GalleryAchievements.Items)
            {
                if (ach.Discriminator == GalleryAchievementType.Enemy)
                {
                    // Enemy entries lose their tamed flag in place before the Update is listed;
                    // other entries are left untouched.
                    ach.As<GalleryAchievementEnemy>().IsTamed = false;
                    var item = new SyncDifferenceItem(nameof(Repository.GalleryAchievements), InventoryItemChangedArg.Update(ach));
                    items.Add(item);
                }
            }

            Repository.ChangeImmediate(items.ToArray());
            Parent.SaveSyncResult();
        }

        /// <summary>ダンジョンプレイ時間 加算</summary>
        public void AddTotalDungeonPlayTimeSeconds(int dungeonPlayTimeSeconds)
        {
            // The addition is made to the stored total, and the new sum is written back as an
            // Update.
            var totalDungeonPlayTimeSeconds = Repository.TotalDungeonPlayTimeSeconds.Item + dungeonPlayTimeSeconds;
            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.TotalDungeonPlayTimeSeconds), InventoryItemChangedArg.Update(totalDungeonPlayTimeSeconds)));
            Parent.SaveSyncResult();
        }

        public IEnumerable<SteamEnemyCollectionBookAchievement> GetAchievableSteamEnemyCollectionBookAchievements()
        {
            // Yields each configured achievement whose Count threshold is at most the number of
            // enemy galleries killed at least once. The count is read when enumeration starts.
            var currentCount = GetDefeatedEnemyTotalCount();
            var steamEnemyCollectionBookAchievementsSetting = Masters.SteamEnemyCollectionBookAchievementsSettingMaster;

            foreach (var achievement in steamEnemyCollectionBookAchievementsSetting.Achievements)
            {
                if (currentCount >= achievement.Count)
                {
                    yield return achievement;
                }
            }
        }
    }
}
