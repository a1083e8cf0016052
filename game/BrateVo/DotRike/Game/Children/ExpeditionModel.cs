/*
 * Runs a game's expeditions: daily run counts, the ticket balance, unlock state and reward
 * lotteries. Data is read from master data and a sync repository, both reached through Parent.
 * Changes are built as SyncDifferenceItem entries, applied with ChangeImmediate and then saved
 * with Parent.SaveSyncResult. ExecExpedition works out how many runs are allowed, draws a reward
 * for each run, and writes tickets, storehouse items, the achievement record and the per-day run
 * info in one batch. It then calls UpdateUnlockState, so dungeons, expeditions and characters
 * whose conditions are now met get unlocked.
 */
using GeneratedCommon.Dependency;
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Inventories;
using WelneLio.Randoms;
using BrateVo.DotRike.Expedition;
using GeneratedCommon;
using GeneratedCommon.Repository;

namespace BrateVo.DotRike.Game.Children
{
    public class ExpeditionModel : ChildModelBase
    {
        /// <summary>
        /// Masters and Repository are looked up on Parent at every access; this model keeps no copy
        /// of them.
        /// </summary>
        private MasterRepository Masters { get { return Parent.Masters; } }
        private SyncRepository Repository { get { return Parent.Repository; } }
        /// <summary>
        /// Seeded from the current tick count truncated to uint. Every lottery in this model shares
        /// this generator, so each draw depends on how many draws came before it.
        /// </summary>
        private RandomBase _random = new MersenneTwisterRandom((uint)DateTime.Now.Ticks);
        /// <summary>
        /// Caps the number of runs that one ExecExpedition call can perform, whatever the daily
        /// limit or ticket balance would allow.
        /// </summary>
        private const int MaxExpeditionCount = 5;

        /// <summary>
        /// 解放状態遷移時
        /// </summary>
        public IObservable<IInventoryItemChangedArg<ActionRecordExpedition>> UnlockedChanged
        {
            get
            {
                // Fires on any change to expedition records, including achieved-count updates as
                // well as unlock flips.
                return Repository.ExpeditionRecords.Changed;
            }
        }

        public INotifyItemChangedItem<int> ExpeditionTickets
        {
            get
            {
                return Repository.ExpeditionTicket;
            }
        }

        private ExpeditionExecInfo GetExpeditionExecInfo( int expeditionMasterId )
        {
            // Returns null when this expedition has never been run.
            return Repository.ExpeditionExecInfos.GetItem( expeditionMasterId.ToIdentity() );
        }

        public int GetExpeditionExecCount(int expeditionMasterId, DateTimeOffset dt)
        {
            var info = GetExpeditionExecInfo( expeditionMasterId );
            if ( info == null )
                return 0;

            // Compares local calendar dates, so the daily count resets at local midnight. Info
            // saved at 23:50 yesterday, checked at 00:10 today, gives 0.
            if (info.DateTime.LocalDateTime.Date != dt.LocalDateTime.Date)
                return 0;

            return info.Count;
        }

        public TimeSpan GetExpeditionRemainingTime( DateTimeOffset dt )
        {
            var now = dt.ToLocalTime();
            // Midnight at the start of now's day, plus one day, in now's offset. At 18:30 local
            // time the method returns 5h30m.
            var tomorrow = new DateTimeOffset(now.Year, now.Month, now.Day, 0, 0, 0, now.Offset).AddDays( 1 );

            return tomorrow - now;
        }

        public void AddExpeditionTicket( int value )
        {
            // A negative value lowers the balance, but the result is clamped at zero: a balance of
            // 3 plus -5 stores 0.
            var value2 = ExpeditionTickets.Item + value;
            if ( value2 < 0 )
                value2 = 0;
            Repository.ChangeImmediate( new SyncDifferenceItem( nameof( Repository.ExpeditionTicket ), InventoryItemChangedArg.Update( value2 ) ) );

            Parent.SaveSyncResult();
        }

        #region 遠征実行

        /// <summary>
        /// 解除条件を満たしているか
        /// </summary>
        public bool IsUnlocked(int expeditionId)
        {
            // A master with no UnlockCondition is always open. A missing master falls through to
            // the saved record.
            var master = Masters.GetExpedition(expeditionId);
            if (master != null)
            {
                // マスターデータ上で解除条件がなければ解放されている
                if (master.UnlockCondition == null)
                    return true;
            }

            var item = Repository.ExpeditionRecords.GetItem(expeditionId.ToIdentity());
            if (item != null)
            {
                // A saved record counts as unlocked unless its Unlocked flag is false.
                if (item.Unlocked != false)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 強制的に遠征を解放する
        /// </summary>
        public void UnlockExpedition( int expeditionId )
        {
            SyncDifferenceItem difItem;

            // An existing record is changed in place and sent as an Update. Otherwise a new record
            // with an achieved count of 0 is sent as an Add.
            var expInfo = Repository.ExpeditionRecords.GetItem( expeditionId.ToIdentity() );
            if ( expInfo != null )
            {
                expInfo.Unlocked = true;
                difItem = new SyncDifferenceItem(
                    nameof( Repository.ExpeditionRecords ),
                    InventoryItemChangedArg.Update( expInfo ) );
            }
            else
            {
                expInfo = new ActionRecordExpedition( expeditionId, 0, true );
                difItem = new SyncDifferenceItem(
                    nameof( Repository.ExpeditionRecords ),
                    InventoryItemChangedArg.Add( expInfo ) );
            }
            Repository.ChangeImmediate( difItem );

            Parent.SaveSyncResult();
        }

        /// <summary>
        /// この遠征を今だけに何回実行できるかを取得する
        /// </summary>
        public int GetExpeditionCount(ExpeditionMaster master, DateTimeOffset dt)
        {
            // Free expeditions are limited by the daily runs left: a limit of 3 with 1 run done
            // gives min(5, 2) = 2. The cast assumes the Discriminator matches the RequiredItem's
            // concrete type.
            if ( master.RequiredItem.Discriminator == RequiredItemType.Free )
            {
                var reqItem = (RequiredItemFree)master.RequiredItem;
                var cnt = GetExpeditionExecCount( master.Id, dt );

                if ( cnt >= reqItem.DailyLimitCount )
                    return 0;

                return Math.Min( MaxExpeditionCount, reqItem.DailyLimitCount - cnt );
            }
            else
            {
                var reqItem = (RequiredItemTicket)master.RequiredItem;
                // Integer division rounds down. 17 tickets at 4 each gives 4 runs; 30 tickets
                // gives 7, which is capped to 5.
                var calcCnt = ExpeditionTickets.Item / reqItem.TicketCount;
                return Math.Min( MaxExpeditionCount, calcCnt );
            }
        }

        public ExpeditionResult ExecExpedition(int expeditionId, DateTimeOffset dt)
        {
            var expedition = Masters.GetExpedition(expeditionId);

            var difItems = new List<SyncDifferenceItem>();

            // Every affordable run is performed at once. When this is 0, no tickets are charged
            // and no rewards are drawn, but the record and run info are still written with a count
            // of 0.
            var expCount = GetExpeditionCount( expedition, dt );

            if (expedition.RequiredItem.Discriminator == RequiredItemType.Ticket && expCount > 0)
            {
                // チケット消費
                var value = ExpeditionTickets.Item - expCount * ((RequiredItemTicket)expedition.RequiredItem).TicketCount;
                // The string key names the same repository property that AddExpeditionTicket
                // targets with nameof.
                difItems.Add( new SyncDifferenceItem( "ExpeditionTicket", InventoryItemChangedArg.Update( value ) ) );
            }

            // 報酬を選ぶ
            var rewards = ChooseReward(expedition, expCount);

            foreach ( var x in rewards )
            {
                // Medals skip the batch and go straight to the item model, so they are applied
                // before the batched changes below.
                if ( x.Item.ItemMaster.Type == ItemCategoryType.Medal )
                {
                    Parent.ItemModel.AddMedal( x.Item.Value );
                }
                else
                {
                    difItems.Add(
                        new SyncDifferenceItem(
                            nameof( Repository.StorehouseItems ),
                            InventoryItemChangedArg.Add( x.Item ) ) );
                }
            }

            // The achieved count rises by the number of runs. Expedition-type unlock conditions in
            // IsUnlocked(UnlockCondition) compare against this count.
            var record = Repository.ExpeditionRecords.GetItem(expedition.Id.ToIdentity());
            if (record != null)
            {
                // 遠征回数をインクリメント
                record.AchievedCount += (int) expCount;

                difItems.Add(
                    new SyncDifferenceItem(
                        nameof( Repository.ExpeditionRecords ),
                        InventoryItemChangedArg.Update( record ) ) );
            }
            else
            {
                // A first run creates a record that is already unlocked, with its achieved count
                // equal to this call's runs.
                record = new ActionRecordExpedition(expedition.Id, expCount, true);
                difItems.Add(
                    new SyncDifferenceItem(
                        nameof( Repository.ExpeditionRecords ),
                        InventoryItemChangedArg.Add( record ) ) );
            }

            // 実行情報を更新
            difItems.Add( CreateSyncDiffExpeditionExecInfo( expeditionId, dt, expCount ) );

            // All ticket, storehouse, record and run-info changes are applied together and then
            // saved.
            Repository.ChangeImmediate( difItems.ToArray() );

            Parent.SaveSyncResult();

            // Runs after the save, so the unlock checks see the new achieved counts. It saves
            // again only if something unlocks.
            UpdateUnlockState();

            return new ExpeditionResult(rewards, expedition);
        }

        private SyncDifferenceItem CreateSyncDiffExpeditionExecInfo(int expeditionMasterId, DateTimeOffset dt, int expeditionCount)
        {
            var item = GetExpeditionExecInfo( expeditionMasterId );

            if ( item != null )
            {
                // On a new local day the date moves to dt and the count restarts. A stored 3 from
                // yesterday plus 2 runs today becomes 2. On the same day the stored time is left
                // unchanged.
                if ( item.DateTime.LocalDateTime.Date != dt.LocalDateTime.Date )
                {
                    // 違う日なら更新する
                    item.DateTime = dt;
                    item.Count = 0;
                }
                item.Count += expeditionCount;

                return new SyncDifferenceItem(
                    nameof( Repository.ExpeditionExecInfos ),
                    InventoryItemChangedArg.Update( item ) );
            }

            item = new ExpeditionExecInfo( expeditionMasterId, dt, expeditionCount );

            return new SyncDifferenceItem(
                nameof( Repository.ExpeditionExecInfos ),
                InventoryItemChangedArg.Add( item ) );
        }

        /// <summary>
        /// 解放条件と記録を見て、アンロック状態を更新する
        /// </summary>
        internal void UpdateUnlockState()
        {
            // Collects unlock changes for dungeons, expeditions and characters into one batch.
            // Nothing is written when no unlock happens.
            var difs = new List<SyncDifferenceItem>();

            // ダンジョンの進行状況を見て、順に解放していく
            foreach ( var dungeon in Masters.Dungeons )
            {
                var result = TryUnlockDungeon(dungeon.Id, dungeon.UnlockCondition);
                if ( result != null )
                {
                    difs.Add( result.Value );
                }
            }

            // 遠征の進行状況を見て、順に解放していく
            foreach ( var expedition in Masters.Expeditions )
            {
                var result = TryUnlockExpedition(expedition.Id, expedition.UnlockCondition);
                if ( result != null )
                {
                    difs.Add( result.Value );
                }
            }

            // キャラクターの進行状況を見て、順に解放していく
            foreach ( var character in Masters.Characters )
            {
                var result = TryUnlockCharacter(character.Id, character.UnlockCondition);
                if ( result != null )
                {
                    difs.Add( result.Value );
                }
            }

            if ( difs.Any() )
            {
                Repository.ChangeImmediate( difs.ToArray() );
                Parent.SaveSyncResult();
            }
        }

        private SyncDifferenceItem? TryUnlockDungeon(int id, UnlockCondition uc)
        {
            // Returns null when there is no condition, when the dungeon is already unlocked, or
            // when the condition is not met.
            if ( uc == null )
                return null;

            // 進捗状況を足切りに使用する
            var rec = Repository.DungeonRecords.GetItem( id.ToIdentity() );
            if ( rec != null )
            {
                if ( rec.Unlocked != false )
                {
                    return null;
                }
            }

            if ( IsUnlocked( uc ) )
            {
                if ( rec == null )
                {
                    // A missing record is created with zeroed progress, no seal and the unlocked
                    // flag set.
                    rec = new ActionRecordDungeon( id, 0, true, 0, 0, 0, 0, 0, SealType.None );
                }
                rec.Unlocked = true;

                // アンロック成功！
                return new SyncDifferenceItem(
                    nameof( Repository.DungeonRecords ),
                    InventoryItemChangedArg.Update( rec ) );
            }

            return null;
        }

        private SyncDifferenceItem? TryUnlockExpedition(int id, UnlockCondition uc)
        {
            if ( uc == null )
                return null;

            // 進捗状況を足切りに使用する
            var rec = Repository.ExpeditionRecords.GetItem( id.ToIdentity() );
            if ( rec != null )
            {
                if ( rec.Unlocked != false )
                {
                    return null;
                }
            }

            if ( IsUnlocked( uc ) )
            {
                if ( rec == null )
                {
                    rec = new ActionRecordExpedition( id, 0, true );
                }
                rec.Unlocked = true;

                // アンロック成功！
                return new SyncDifferenceItem(
                    nameof( Repository.ExpeditionRecords ),
                    InventoryItemChangedArg.Update( rec ) );
            }
            return null;
        }

        private SyncDifferenceItem? TryUnlockCharacter(int id, UnlockCondition uc)
        {
            if (uc == null)
                return null;

            // 進捗状況を足切りに使用する
            var rec = Repository.UnlockedCharacterIds.Items.Any(x => x.Value == id);
            if (rec == true)
            {
                return null;
            }

            if (IsUnlocked(uc))
            {
                // アンロック成功！
                return new SyncDifferenceItem(
                    nameof(Repository.UnlockedCharacterIds),
                    InventoryItemChangedArg.Add(new Id(id)));
            }
            return null;
        }

        private bool IsUnlocked( UnlockCondition uc )
        {
            var unlocked = false;

            // Only Dungeon and Expedition conditions are checked; any other type returns false. A
            // condition is met when the achieved count is at least Count: Count 3 with 3 achieved
            // unlocks.
            switch ( uc.Discriminator )
            {
                case UnlockConditionType.Dungeon:
                    {
                        var cond = (UnlockConditionDungeon)uc;

                        var dungeonRecord = Repository.DungeonRecords.GetItem( cond.DungeonMasterId.ToIdentity() );

                        if ( dungeonRecord != null )
                        {
                            if ( dungeonRecord.AchievedCount >= cond.Count )
                            {
                                unlocked = true;
                            }
                        }
                    }
                    break;

                case UnlockConditionType.Expedition:
                    {
                        var cond = (UnlockConditionExpedition)uc;

                        var expeditionRecord = Repository.ExpeditionRecords.GetItem( cond.ExpeditionMasterId.ToIdentity() );

                        if ( expeditionRecord != null )
                        {
                            if ( expeditionRecord.AchievedCount >= cond.Count )
                            {
                                unlocked = true;
                            }
                        }
                    }
                    break;
            }

            return unlocked ;
        }

        private ExpeditionReward[] ChooseReward( ExpeditionMaster expeditionMaster, int count)
        {
            var list = new List<ExpeditionReward>();

            // New item ids start one above the current maximum and rise by one per reward. With a
            // maximum of 41, three rewards get ids 42, 43 and 44.
            var cntItemId = Parent.ItemModel.GetMaxItemId() + 1;

            for ( var i = 0 ; i < count ; i++ )
            {
                // 抽選された報酬
                var raw = Choose( expeditionMaster.Rewards );

                Item item;
                switch ( raw.Discriminator )
                {
                    // Reward entries pass their own base value to CalcItemValue. Item entries, and
                    // any other type through default, are cast to ItemLotteryItem and pass 0.
                    case ItemLotteryType.Reward:
                        {
                            var instance = (ItemLotteryReward)raw;
                            var rwdItm = instance.RewardItem;
                            ItemMaster itmMst = rwdItm.ItemMaster;

                            // 遠征で手に入る固有能力
                            BonusAbility ability = expeditionMaster.LotteryAbility( itmMst, _random );

                            // アイテムを作る処理
                            item = new Item( cntItemId++, itmMst.Id, itmMst.CalcItemValue( rwdItm.Value, _random ), ability, false );
                        }
                        break;
                    case ItemLotteryType.Item:
                    default:
                        {
                            var instance = (ItemLotteryItem)raw;
                            var itmMst = instance.ItemMaster;

                            // 遠征で手に入る固有能力
                            BonusAbility ability = expeditionMaster.LotteryAbility( itmMst, _random );

                            // アイテムを作る処理
                            item = new Item( cntItemId++, itmMst.Id, itmMst.CalcItemValue( 0, _random ), ability, false );
                        }
                        break;
                }

                item.With( Masters );

                // The flag is true when the drawn entry's weight is 100 or less.
                var overwriteFlag = raw.Probability <= 100;

                list.Add( new ExpeditionReward( item, overwriteFlag ) );
            }

            return list.ToArray();
        }

        /// <summary>
        /// 未入手アイテムをランダム抽選
        /// </summary>
        private ItemMaster GetJustOnceItem(ItemLotteryItem[] lotteryItem)
        {
            // Keeps entries whose item id is not in AcquiredItemIds, which GetItem shows by
            // returning the default Id. Returns null when every item has already been acquired.
            var master = lotteryItem.Where( x => Repository.AcquiredItemIds.GetItem( x.ItemMasterId.ToIdentity() ) == default( Id ) ).ToArray();

            if ( !master.Any() )
                return null;

            return Choose(master);
        }

        /// <summary>
        /// アイテムランダム抽選
        /// </summary>
        /// <param name="lotteryItem"></param>
        /// <returns></returns>
        private ItemMaster Choose( ItemLotteryItem[] lotteryItem)
        {
            // Walks the cumulative weights. With weights 10, 30 and 60, the sum is 100; a roll of
            // 35 passes the first entry, drops to 25, and picks the second.
            var sum = lotteryItem.Sum(x => x.Probability);

            var idx = _random.Next(sum);
            foreach (var item in lotteryItem)
            {
                if (idx < item.Probability)
                {
                    return item.ItemMaster;
                }
                idx -= item.Probability;
            }

            // Reached only when no entry's weight range contains idx; the master data must prevent
            // this.
            throw new Exception("マスターデータに不整合があります");
        }

        /// <summary>
        /// 報酬ランダム抽選
        /// </summary>
        /// <param name="lotteryItems"></param>
        /// <returns></returns>
        private ItemLottery Choose( ItemLottery[] lotteryItems )
        {
            // Weights are passed in array order, and the returned index selects the matching
            // entry.
            var prbs = lotteryItems.Select( x => x.Probability ).ToArray();
            var idx = GameUtils.ChooseWithProbability( prbs, _random );

            return lotteryItems[idx];
        }

        #endregion
    }
}
