/*
 * Works out what the dungeon screens show by joining read-only dungeon master data with the
 * player's synced records. It also writes play results, unlocks, opening and time-attack flags and
 * reward openings back to the synced store. Most writes gather SyncDifferenceItem entries, apply
 * them in one ChangeImmediate call, and then call Parent.SaveSyncResult. The ranking, replay,
 * result and interruption storages are created on first access and then reused. The Debug methods
 * change the same records directly to reproduce tutorial, unlock and reward states.
 */
using GeneratedCommon.Dependency;
using GeneratedCommon;
using GeneratedCommon.Repository;
using WelneLio.Inventories;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrateVo.DotRike.Game.Children
{
    public class DungeonModel : ChildModelBase
    {
        /// <summary>
        /// Masters holds the dungeon, gift and setting definitions, and Repository holds the
        /// player's synced state; both are read through Parent on each access.
        /// </summary>
        MasterRepository Masters => this.Parent.Masters;
        SyncRepository Repository => this.Parent.Repository;

        /// <summary>
        /// Forwards every change to the dungeon record collection, so subscribers also hear about
        /// counter and floor updates, not only unlocks.
        /// </summary>
        public IObservable<IInventoryItemChangedArg<ActionRecordDungeon>> UnlockedChanged => this.Repository.DungeonRecords.Changed;

        public int TotalDungeonPlayTimeSeconds => this.Repository.TotalDungeonPlayTimeSeconds.Item;
        public int TutorialCharacterMasterId => this.Masters.DungeonSettingMaster.TutorialCharacterMasterId;

        /// <summary>
        /// A lazy iterator, so the flags on each master are recomputed every time the sequence is
        /// enumerated.
        /// </summary>
        public IEnumerable<DungeonMaster> DungeonItems => this.GetDungeonItems();

        private IEnumerable<DungeonMaster> GetDungeonItems()
        {
            // The master objects themselves are modified here, so any other holder of the same
            // DungeonMaster instances sees the latest Achievement, IsUnlocked and IsNew values.
            foreach (var item in this.Masters.Dungeons)
            {
                item.Achievement = this.GetAchievement(item.Id);
                item.IsUnlocked = this.IsUnlocked(item.Id);
                // A locked dungeon is never flagged new, even if it is missing from the recorded
                // lineup.
                item.IsNew = item.IsUnlocked && this.IsNew(item.Id);

                if (this.IsDisplayable(item))
                {
                    yield return item;
                }
            }
        }

        public int GetCompletedFloorNumber(int dungeonMasterId)
        {
            // Returns 0 when the dungeon has no record yet, which TryStartFromCheckpoint treats as
            // never played.
            return this.Repository.DungeonRecords.GetItem(dungeonMasterId.ToIdentity())?.CompletedFloorNumber ?? 0;
        }

        bool IsAchieved(DungeonAchievementType type, ActionRecordDungeon record)
        {
            // With no record, every achievement is false, including TargetTimeCleared, even though
            // that case reads a repository-wide flag rather than the record.
            if (record == null) { return false; }

            switch (type)
            {
                case DungeonAchievementType.Clear:
                    return record.AchievedCount > 0;

                case DungeonAchievementType.SpecialClear:
                    return record.SpecialAchievedCount > 0;

                case DungeonAchievementType.SpecialClearFromCheckpoint:
                    return record.SpecialAchievedCountFromCheckpoint > 0;

                case DungeonAchievementType.TargetTimeCleared:
                    // Time-attack success is stored as one global flag, so any time-attack dungeon
                    // that has a record reports the same value.
                    return this.IsAchievedTimeAttack;

                default:
                    return false;
            }
        }

        public Dictionary<DungeonAchievementType, bool> GetAchievement(int dungeonMasterId)
        {
            var master = this.Masters.GetDungeon(dungeonMasterId);
            var achievement = new Dictionary<DungeonAchievementType, bool>();
            var record = this.Repository.DungeonRecords.GetItem(dungeonMasterId.ToIdentity());

            // Clear is always present; the other keys depend on the dungeon type. For example, a
            // Normal dungeon with a checkpoint gets three keys, a TimeAttack dungeon gets two, and
            // Puzzle or LastMonster dungeons get only Clear.
            achievement.Add(DungeonAchievementType.Clear, this.IsAchieved(DungeonAchievementType.Clear, record));

            switch (master.DungeonType)
            {
                case DungeonType.Normal:
                    achievement.Add(DungeonAchievementType.SpecialClear, this.IsAchieved(DungeonAchievementType.SpecialClear, record));

                    if (master.Checkpoint != null)
                    {
                        achievement.Add(DungeonAchievementType.SpecialClearFromCheckpoint, this.IsAchieved(DungeonAchievementType.SpecialClearFromCheckpoint, record));
                    }
                    break;

                case DungeonType.TimeAttack:
                    achievement.Add(DungeonAchievementType.TargetTimeCleared, this.IsAchieved(DungeonAchievementType.TargetTimeCleared, record));
                    break;

                case DungeonType.Puzzle:
                case DungeonType.LastMonster:
                default:
                    break;
            }

            return achievement;
        }

        private bool IsDisplayable(DungeonMaster master)
        {
            // Only one-time dungeons can be hidden, and they are hidden once they have been
            // cleared at least once.
            if (!master.IsOneTime) { return true; }

            var record = this.Repository.DungeonRecords.GetItem(master.Id.ToIdentity());
            if (record == null) { return true; }

            return record.AchievedCount <= 0;
        }

        private bool IsNew(int masterId)
        {
            // Before any lineup has been recorded, nothing counts as new.
            if (!this.Repository.DungeonLineupIds.Items.Any()) { return false; }

            // A dungeon is new when looking up its id in the recorded lineup returns the default
            // value.
            return this.Repository.DungeonLineupIds.GetItemByAliased(masterId) == default;
        }

        private bool IsDiscovered(int masterId)
        {
            var item = this.Repository.DungeonRecords.GetItem(masterId.ToIdentity());
            return item != null;
        }

        PackedInterruptionDataStorage _packedInterruptionDataStorage;
        public PackedInterruptionDataStorage PackedInterruptionDataStorage
        {
            get
            {
                // Each storage below is built on first use and cached in its field.
                // PackedInterruptionDataStorage uses the cached storage, while the replay, result
                // and ranking storages use the uncached one.
                if (_packedInterruptionDataStorage == null)
                {
                    _packedInterruptionDataStorage = new PackedInterruptionDataStorage(
                        this.Parent.CachedStorage,
                        this.Parent.Serializer,
                        this.Parent.AesKey);
                }

                return _packedInterruptionDataStorage;
            }
        }

        DungeonReplayStorage _dungeonReplayStorage;
        public DungeonReplayStorage DungeonReplayStorage
        {
            get
            {
                if (_dungeonReplayStorage == null)
                {
                    _dungeonReplayStorage = new DungeonReplayStorage(
                        this.Parent.UncachedStorage,
                        this.Parent.Serializer,
                        this.Parent.AesKey);
                }

                return _dungeonReplayStorage;
            }
        }

        DungeonResultStorage _dungeonResultStorage;
        public DungeonResultStorage DungeonResultStorage
        {
            get
            {
                if (_dungeonResultStorage == null)
                {
                    _dungeonResultStorage = new DungeonResultStorage(
                        this.Parent.UncachedStorage,
                        this.Parent.Serializer,
                        this.Parent.AesKey);
                }

                return _dungeonResultStorage;
            }
        }

        RankingStorage _rankingStorage;
        public RankingStorage RankingStorage
        {
            get
            {
                if (_rankingStorage == null)
                {
                    // Masters is passed as a delegate so the ranking reads the current master data
                    // when it needs it. Passing the replay storage here also creates that storage,
                    // so both share one instance.
                    _rankingStorage = new RankingStorage(
                        () => this.Masters,
                        this.Parent.UncachedStorage,
                        this.Parent.Serializer,
                        this.Parent.AesKey,
                        this.DungeonReplayStorage);
                }

                return _rankingStorage;
            }
        }

        public bool IsTutorialCleared
        {
            get
            {
                var dungeonId = FindTutorialDungeonMasterId();
                // False when the masters define no Tutorial dungeon.
                return dungeonId.HasValue && GetAchievedCount(dungeonId.Value) > 0;
            }
        }

        public bool IsOpeningRead => this.Repository.IsOpeningRead.Item;
        public void SetOpeningRead()
        {
            // The flag change is saved right away.
            this.Repository.ChangeImmediate(new SyncDifferenceItem("IsOpeningRead", InventoryItemChangedArg.Update(true)));
            this.Parent.SaveSyncResult();
        }

        /// <summary>
        /// チュートリアルクリア記録の挿入
        /// </summary>
        public void DebugReadOpening()
        {
            // The tutorial dungeon must exist in the masters, because dungeonId.Value throws
            // InvalidOperationException when it is null.
            this.SetOpeningRead();

            var dungeonId = FindTutorialDungeonMasterId();
            var result = new AdventureResult(
                null,
                0,
                0,
                DungeonResultType.GameClear,
                null,
                0,
                0,
                0,
                0,
                0,
                0,
                null,
                null,
                null,
                0,
                0,
                0,
                null,
                0,
                false,
                false,
                default,
                default,
                SealType.None,
                0) {
                DungeonMasterId = dungeonId.Value,
                CharacterMasterId = this.TutorialCharacterMasterId
            };

            // With resolves the master references that AddAdventureResult reads through
            // result.DungeonMaster, so it has to run before that call.
            result.With(this.Masters);
            Debug.Log($"DungeonMaster={result.DungeonMaster} CharacterMaster={result.CharacterMaster}");
            this.AddAdventureResult(DungeonResultType.GameClear, result);
        }

        public int? FindTutorialDungeonMasterId()
        {
            // Takes the first Tutorial-type dungeon in master order, or null if there is none.
            var dungeonId = this.Masters.Dungeons.FirstOrDefault(x => x.DungeonType == DungeonType.Tutorial)?.Id;
            return dungeonId;
        }


        /// <summary>
        /// チュートリアル演出の再表示
        /// </summary>
        public void DebugOpeningRedisplay()
        {
            var differences = new List<SyncDifferenceItem>();
            differences.Add(new SyncDifferenceItem("IsOpeningRead", InventoryItemChangedArg.Update(false)));

            var dungeonId = FindTutorialDungeonMasterId();
            // Returning here discards the queued IsOpeningRead reset as well, so nothing changes
            // when no tutorial dungeon exists.
            if (!dungeonId.HasValue) { return; }

            var data = this.Repository.DungeonRecords.GetItem(dungeonId.Value.ToIdentity());
            if (data != null)
            {
                differences.Add(new SyncDifferenceItem("DungeonRecords", InventoryItemChangedArg.Remove(data)));
            }

            this.Repository.ChangeImmediate(differences.ToArray());
            this.Parent.SaveSyncResult();
        }

        /// <summary>
        /// ゲームクリアの演出を再生できるかどうか
        /// </summary>
        public bool IsPlayEnding(int dungeonMasterId)
        {
            var dungeonMaster = this.Masters.GetDungeon(dungeonMasterId);

            // A master without the setting does not play the ending.
            return dungeonMaster.IsPlayEnding ?? false;
        }

        public bool IsAchievedTimeAttack => this.Repository.IsAchievedTimeAttack.Item;

        public void DebugResetAchievedTimeAttack()
        {
            // Clearing this flag lets OpenTimeAttackReward grant its gift again.
            this.Repository.ChangeImmediate(new SyncDifferenceItem("IsAchievedTimeAttack", InventoryItemChangedArg.Update(false)));
            this.Parent.SaveSyncResult();
        }

        /// <summary>
        /// 戦闘結果追加
        /// </summary>
        /// <returns>ランキング入りしたかどうか</returns>
        public bool AddAdventureResult(DungeonResultType resultType, AdventureResult result)
        {
            bool isInRanking = false;
            var dungeonMaster = result.DungeonMaster;


            // ショップラインナップの生成
            if (!this.Repository.ShopLineupIds.Items.Any())
            {
                // The shop lineup is generated on the first result if no lineup exists yet.
                this.Parent.ShopModel.UpdateLineup();
            }

            var differences = new List<SyncDifferenceItem>();

            if (resultType == DungeonResultType.GameClear || resultType == DungeonResultType.OneMorePlay)
            {
                // ゴールド
                if (!dungeonMaster.IsPuzzle)
                {
                    // Gold is clamped to the range 0 to 999999999. For example, holding 999999990
                    // and earning 20 stores 999999999, and a negative result.Gold can only bring
                    // the total down to 0.
                    var gold = Math.Max(0, Math.Min(this.Repository.Gold.Item + result.Gold, 999999999));
                    differences.Add(new SyncDifferenceItem("Gold", InventoryItemChangedArg.Update(gold)));
                }
            }

            // ダンジョンラインナップ
            differences.Add(this.GetUpdateLineup(result.DungeonMasterId));

            // ごほうび
            differences.Add(new SyncDifferenceItem("IsAcquiredBread", InventoryItemChangedArg.Update(false)));

            // ランキング登録
            if (!dungeonMaster.IsOneTime && resultType.IsNormalResult())
            {
                // Only non-one-time Normal, TimeAttack and BossRush dungeons with a normal result
                // type are ranked. The method reports true whenever RankingStorage.Add is called.
                if (dungeonMaster.IsNormal || dungeonMaster.IsTimeAttack || dungeonMaster.IsBossRush)
                {
                    // ランキングに登録
                    isInRanking = true;
                    this.RankingStorage.Add(result);
                }
            }

            // ダンジョン攻略記録
            var dungeonRecord = this.Repository.DungeonRecords.GetItem(result.DungeonMasterId.ToIdentity());
            InventoryItemChangedArg<ActionRecordDungeon> dungeonRecordDifference;

            if (dungeonRecord != null)
            {
                dungeonRecordDifference = InventoryItemChangedArg.Update(dungeonRecord);
            }
            else
            {
                // A first result for a dungeon creates its record; later results update the
                // existing one.
                dungeonRecord = new ActionRecordDungeon(result.DungeonMasterId, 0, true, 0, 0, 0, 0, 0, SealType.None);
                dungeonRecordDifference = InventoryItemChangedArg.Add(dungeonRecord);
            }

            if (resultType == DungeonResultType.GameClear)
            {
                dungeonRecord.AchievedCount++;

                // A skin-diving clear is counted either as a checkpoint start or as a full run,
                // never as both.
                if (result.IsSkinDiving)
                {
                    if (result.IsStartFromCheckpoint)
                    {
                        dungeonRecord.SpecialAchievedCountFromCheckpoint++;
                    }
                    else
                    {
                        dungeonRecord.SpecialAchievedCount++;
                    }
                }

                // Seals are combined with a bitwise OR, so a seal earned once stays set on later
                // clears.
                dungeonRecord.Sealed |= result.Sealed;
            }
            else if (resultType == DungeonResultType.GameOver)
            {
                dungeonRecord.FailCount++;
            }

            // Every result, including ones that are neither a clear nor a game over, counts as a
            // play.
            dungeonRecord.TotalPlayCount++;

            // The completed floor only ever increases. For example, a stored 7 and a new 5 keeps
            // 7.
            if (result.CompletedFloorNumber > dungeonRecord.CompletedFloorNumber)
            {
                dungeonRecord.CompletedFloorNumber = result.CompletedFloorNumber;
            }

            differences.Add(new SyncDifferenceItem("DungeonRecords", dungeonRecordDifference));

            // キャラクター記録（最終プレイキャラ）
            differences.Add(new SyncDifferenceItem("LatestSelectedCharacterId", InventoryItemChangedArg.Update<int?>(result.CharacterMasterId)));

            // All differences are applied together and then saved.
            this.Repository.ChangeImmediate(differences.ToArray());
            this.Parent.SaveSyncResult();

            // クリアフロアが増えたのでリレーションが必要
            this.Parent.ExpeditionModel.UpdateUnlockState();

            return isInRanking;
        }

        SyncDifferenceItem GetUpdateLineup(int dungeonMasterId)
        {
            IEnumerable<Id> lineup;

            // An existing lineup gets this dungeon's id appended. If no lineup exists, one is
            // built from every master dungeon that is currently unlocked. Either way, Reset
            // replaces the whole collection.
            if (this.Repository.DungeonLineupIds.Items.Any())
            {
                // 追加
                var list = this.Repository.DungeonLineupIds.Items.ToList();
                list.Add(new Id(dungeonMasterId));
                lineup = list;
            }
            else
            {
                lineup = this.Masters.Dungeons.Where(x => this.IsUnlocked(x.Id)).Select(y => new Id(y.Id));
            }

            return new SyncDifferenceItem("DungeonLineupIds", InventoryItemChangedArg.Reset(lineup));
        }

        public bool IsUnlocked(int dungeonId)
        {
            var dungeon = this.Masters.GetDungeon(dungeonId);
            // A dungeon with no unlock condition is always open. Otherwise, or when the master
            // lookup finds nothing, the record's Unlocked flag decides.
            if (dungeon != null && dungeon.UnlockCondition == null)
            {
                return true;
            }

            var record = this.Repository.DungeonRecords.GetItem(dungeonId.ToIdentity());
            if (record != null && record.Unlocked)
            {
                return true;
            }

            return false;
        }

        public void UnlockDungeon(int dungeonId)
        {
            SyncDifferenceItem differenceItem;
            var item = this.Repository.DungeonRecords.GetItem(dungeonId.ToIdentity());
            // An existing record only has its Unlocked flag set; its counters are left as they
            // are.
            if (item != null)
            {
                item.Unlocked = true;
                differenceItem = new SyncDifferenceItem("DungeonRecords", InventoryItemChangedArg.Update(item));
            }
            else
            {
                item = new ActionRecordDungeon(dungeonId, 0, true, 0, 0, 0, 0, 0, SealType.None);
                differenceItem = new SyncDifferenceItem("DungeonRecords", InventoryItemChangedArg.Add(item));
            }

            this.Repository.ChangeImmediate(differenceItem);
            // The unlock is saved immediately.
            this.Parent.SaveSyncResult();
        }
        /// <summary>
        /// ダンジョン攻略記録の挿入
        /// </summary>
        public void DebugUnlockAllDungeon()
        {
            foreach (var item in this.Masters.Dungeons)
            {
                var record = this.Repository.DungeonRecords.GetItem(item.Id.ToIdentity());
                InventoryItemChangedArg<ActionRecordDungeon> dungeonRecordDifference;

                if (record != null)
                {
                    dungeonRecordDifference = InventoryItemChangedArg.Update(record);
                }
                else
                {
                    record = new ActionRecordDungeon(item.Id, 0, true, 0, 0, 0, 0, 0, SealType.None);
                    dungeonRecordDifference = InventoryItemChangedArg.Add(record);
                }

                // Each dungeon is applied separately with its own ChangeImmediate call, but the
                // result is saved only once after the loop. Seals are cleared and the completed
                // floor is set to the dungeon's full FloorCount.
                record.AchievedCount++;
                record.Sealed = default;
                record.TotalPlayCount++;
                record.CompletedFloorNumber = item.FloorCount;

                this.Repository.ChangeImmediate(
                    new SyncDifferenceItem("DungeonRecords", dungeonRecordDifference)
                );
            }

            this.Parent.SaveSyncResult();
        }

        /// <summary>
        /// Takes the first result in each ranking entry as that entry's best.
        /// </summary>
        public AdventureResult[] BestAdventureResult => this.RankingStorage.Ranking.Select(x => x.Value.First()).ToArray();

        public AdventureResult GetBestAdventureResult(int dungeonMasterId)
        {
            // Null when the dungeon has no ranking entry.
            return this.BestAdventureResult.FirstOrDefault(x => x.DungeonMasterId == dungeonMasterId);
        }

        public int GetAchievedCount(int dungeonMasterId)
        {
            return this.Repository.DungeonRecords.GetItem(dungeonMasterId.ToIdentity())?.AchievedCount ?? 0;
        }

        public int GetTotalPlayCount(int dungeonMasterId)
        {
            return this.Repository.DungeonRecords.GetItem(dungeonMasterId.ToIdentity())?.TotalPlayCount ?? 0;
        }

        public SealType? GetSealed(DungeonMaster dungeonMaster)
        {
            // Returns null for dungeon types that are not ranked. For ranked types it returns None
            // when there is no record yet.
            return dungeonMaster.IsNormal || dungeonMaster.IsTimeAttack || dungeonMaster.IsBossRush
                ? this.Repository.DungeonRecords.GetItem(dungeonMaster.Id.ToIdentity())?.Sealed ?? SealType.None
                : (SealType?)null;
        }

        public GiftMaster GetDungeonReward(int characterMasterId, int dungeonMasterId, int floorNumber)
        {
            var master = this.Masters.GetDungeon(dungeonMasterId);

            if (master.DungeonRewards == null)
            {
                return null;
            }

            // A reward with no FloorNumber is tied to the last floor. For example, with FloorCount
            // 10 it matches floorNumber 10.
            var entity = master.DungeonRewards.FirstOrDefault(x => (x.FloorNumber ?? master.FloorCount) == floorNumber);

            if (entity == null)
            {
                return null;
            }

            var reward = entity.GiftMaster;

            if (reward == null)
            {
                // When there is no shared gift, the entry must have a gift for this character;
                // First throws if it does not.
                reward = entity.GiftForEachCharacters.First(x => x.CharacterMasterId == characterMasterId).GiftMaster;
            }

            // A gift that has already been opened is not offered again, so the caller gets null.
            if (this.Repository.OpenedDungeonRewardGiftIds.GetItem(reward.Id.ToIdentity()) != default)
            {
                return null;
            }

            return reward;
        }

        public bool IsRewardReceived(int giftMasterId)
        {
            return this.Repository.OpenedDungeonRewardGiftIds.GetItem(giftMasterId.ToIdentity()) != default;
        }

        public void OpenDungeonReward(int giftMasterId)
        {
            // Opening is idempotent: an id already recorded, or an unknown gift, changes nothing.
            if (this.Repository.OpenedDungeonRewardGiftIds.Items.Any(x => x.Value == giftMasterId))
            {
                return;
            }

            var gift = this.Masters.GetGift(giftMasterId);

            if (gift == null)
            {
                return;
            }

            var differences = new List<SyncDifferenceItem>();
            differences.Add(new SyncDifferenceItem("OpenedDungeonRewardGiftIds", InventoryItemChangedArg.Add(new Id(giftMasterId))));

            var items = new List<RewardItem>();

            foreach (var item in gift.Items)
            {
                // Headgear is recorded as an acquired item id, and every other item goes to the
                // storehouse through ItemModel.
                if (item.ItemMaster.Type == ItemCategoryType.Headgear)
                {
                    differences.Add(new SyncDifferenceItem("AcquiredItemIds", InventoryItemChangedArg.Add(new Id(item.ItemMasterId))));
                }
                else
                {
                    items.Add(item);
                }
            }

            this.Repository.ChangeImmediate(differences.ToArray());
            // The storehouse items are added after the repository change that marks the gift as
            // opened.
            this.Parent.ItemModel.AddStorehouseItems(items.ToArray());
        }

        /// <summary>
        /// 開封済みダンジョン報酬の記録を消去
        /// </summary>
        public void DebugUnopenedDungeonRewards()
        {
            var differences = new List<SyncDifferenceItem>();

            foreach (var item in this.Repository.OpenedDungeonRewardGiftIds.Items)
            {
                differences.Add(new SyncDifferenceItem("OpenedDungeonRewardGiftIds", InventoryItemChangedArg.Remove(item)));
            }

            // Every opened-reward id is removed in one change, after which GetDungeonReward offers
            // those gifts again.
            this.Repository.ChangeImmediate(differences.ToArray());
            this.Parent.SaveSyncResult();
        }

        public void OpenTimeAttackReward(int giftMasterId)
        {
            // The time-attack gift is granted once, guarded by the same global flag that
            // GetAchievement reads.
            if (this.IsAchievedTimeAttack) { return; }

            var gift = this.Masters.GetGift(giftMasterId);
            if (gift == null) { return; }

            this.Repository.ChangeImmediate(new SyncDifferenceItem("IsAchievedTimeAttack", WelneLio.Inventories.InventoryItemChangedArg.Update(true)));
            this.Parent.ItemModel.AddStorehouseItems(gift.Items);
        }

        public bool TryStartFromCheckpoint(int dungeonMasterId, out Checkpoint checkpoint)
        {
            var dungeonMaster = this.Masters.GetDungeon(dungeonMasterId);
            // The checkpoint is written to the out parameter even when the method returns false.
            checkpoint = dungeonMaster.Checkpoint;

            if (dungeonMaster.Checkpoint == null)
            {
                return false;
            }

            var record = this.GetCompletedFloorNumber(dungeonMasterId);

            if (record == 0)
            {
                return false;
            }

            // The checkpoint opens once the player has completed the floor just before it. For
            // example, with the checkpoint on floor 5, a completed floor of 4 gives 5 >= 5 and
            // returns true, while 3 returns false.
            return record + 1 >= checkpoint.FloorNumber;
        }

        /// <summary>
        /// スコアランキングの削除
        /// </summary>
        public void ClearScoreRankings()
        {
            // Both ranking entries and all stored replays are deleted.
            this.RankingStorage.Delete();
            this.DungeonReplayStorage.DeleteAll();
        }

        /// <summary>
        /// DungeonInterruptionData.PlayerInterruptionData.Items を
        /// プレイヤー固有背負い品と装備品へ分ける
        /// </summary>
        /// <returns>rescued items があるか</returns>
        public bool RescueItemsFromDungeonInterruptionData()
        {
            try
            {
                var packedData = this.PackedInterruptionDataStorage.Read();
                var playerItems = packedData.DungeonInterruptionData.PlayerInterruptionData.Items.Select(x => x.Item).ToArray();
                // Only equipment ids whose item is among the carried items and is not cursed are
                // moved back as equipment.
                var eqItemIds = packedData.DungeonInterruptionData.PlayerInterruptionData.EquipmentItemIds.Where(eqId =>
                {
                    var eq = playerItems.FirstOrDefault(x => x.Id == eqId);
                    return eq != null && !eq.IsCursed;
                }).ToArray();
                this.Parent.ItemModel.MovePlayerBaggageFromDungeonToHome(eqItemIds, playerItems);

                // The return value reflects whether any items were carried, including cursed and
                // unequipped ones.
                return playerItems.Any();
            }
            catch (Exception)
            {
                // Any failure, such as unreadable or missing interruption data, is reported as no
                // items rescued.
                return false;
            }
        }
    }
}
