/*
 * Handles home-screen rewards: one-time gifts, the daily login gift and the trophy flag, plus
 * random drama ids. Opening a gift records its id or date in the sync repository through
 * ChangeImmediate, then hands the gift's items to Parent.ItemModel. Trophy writes and debug resets
 * also call Parent.SaveSyncResult. Daily eligibility compares the local calendar date of NTP time
 * against the stored last-opened date. Three lazily created choosers each cycle through a shuffled
 * list of one drama master's ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Inventories;
using WelneLio.Randoms;
using GeneratedCommon.Repository;

namespace BrateVo.DotRike.Game.Children
{
    public class HomeModel : ChildModelBase
    {
        private MasterRepository Masters => Parent.Masters;
        private SyncRepository Repository => Parent.Repository;

        // NextHintDramaId等で用いるドラマID抽選用インスタンス
        private DramaMasterIdRandomChooser _hintDramaIdRandomChooser;
        /// <summary>
        /// Created on the first NextGiftFromFairyDramaId call and kept for the life of the model,
        /// like the other two choosers.
        /// </summary>
        private DramaMasterIdRandomChooser _giftFromFairyDramaIdRandomChooser;
        private DramaMasterIdRandomChooser _rancherDramaIdRandomChooser;

        /// <summary>
        /// This is re-evaluated on every access. It is empty when OneTimeGiftMasterIds is null.
        /// Otherwise it lists starting gifts that are not yet opened and whose ExpiredDate is still
        /// after DateTimeOffset.Now.
        /// </summary>
        public IEnumerable<GiftMaster> OneTimeGifts => Masters.GiftSettingMaster.OneTimeGiftMasterIds == null ? Enumerable.Empty<GiftMaster>() :
            Masters.GiftSettingMaster.StartingGiftMaster.Where(x => Repository.OpenedOneTimeGiftIds.GetItem((new Identity(x.Id))) == default(Id) && DateTimeOffset.Now < x.ExpiredDate);

        /// <summary>本日受け取り可能なログインボーナスがあるか</summary>
        public bool TryGetDailyGift(out GiftMaster giftMaster, out DateTimeOffset dateTime)
        {
            // giftMaster is set even on a false result. dateTime stays default unless NTP time was
            // obtained.
            dateTime = default(DateTimeOffset);
            giftMaster = Masters.GiftSettingMaster.DailyGiftMaster;
            if (giftMaster == null)
            {
                return false;
            }
            // Without NTP time the gift is not offered.
            var now = new TimeService().GetNtpTime();
            if (now == null)
            {
                return false;
            }
            dateTime = now.Value;
            // Only local calendar dates are compared. Example: opened at 23:50 and checked at
            // 00:10 the next day gives true. Any time on the same day gives false.
            if (dateTime.LocalDateTime.Date <= Repository.OpenedDailyGiftDateTime.Item.LocalDateTime.Date)
            {
                return false;
            }
            return true;
        }
        /// <summary>ワンタイムギフトのオープン</summary>
        public void OpenOneTimeGift(int giftMasterId)
        {
            if (Repository.OpenedOneTimeGiftIds.Items.Any(x => x.Value == giftMasterId))
            {
                return;
            }
            var gift = Masters.GetGift(giftMasterId);
            if (gift == null)
            {
                return;
            }
            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.OpenedOneTimeGiftIds), InventoryItemChangedArg.Add(new Id(giftMasterId))));
            Parent.ItemModel.AddStorehouseItems(gift.Items);
        }
        /// <summary>ログインボーナスのオープン</summary>
        public void OpenDailyGift(DateTimeOffset dateTime)
        {
            var gift = Masters.GiftSettingMaster.DailyGiftMaster;
            if (gift == null)
            {
                return;
            }
            // No eligibility check is made here, so the caller passes the date obtained from
            // TryGetDailyGift. The date is stored before the items are added.
            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.OpenedDailyGiftDateTime), InventoryItemChangedArg.Update(dateTime)));
            Parent.ItemModel.AddStorehouseItems(gift.Items);
        }
        /// <summary>デバッグ用: すべてのギフトを未オープン状態にする</summary>
        public void DebugUnopenedAllGifts()
        {
            var items = new List<SyncDifferenceItem>();
            foreach (var id in Repository.OpenedOneTimeGiftIds.Items)
            {
                items.Add(new SyncDifferenceItem(nameof(Repository.OpenedOneTimeGiftIds), InventoryItemChangedArg.Remove(id)));
            }
            // A default date is earlier than any real date, so TryGetDailyGift offers the gift
            // again.
            items.Add(new SyncDifferenceItem(nameof(Repository.OpenedDailyGiftDateTime), InventoryItemChangedArg.Update(default(DateTimeOffset))));

            Repository.ChangeImmediate(items.ToArray());
            Parent.SaveSyncResult();
        }

        /// <summary>受け取れるトロフィーがあるか</summary>
        public bool CanAcquireTrophy()
        {
            if (IsAcquiredTrophy.Item)
            {
                // すでに受け取り済
                return false;
            }

            // Returns true as soon as any dungeon flagged CanAcquireTrophy has been achieved at
            // least once.
            foreach (var dungeon in Masters.Dungeons)
            {
                if (dungeon.CanAcquireTrophy != true)
                {
                    continue;
                }
                if (Parent.DungeonModel.GetAchievedCount(dungeon.Id) > 0)
                {
                    // 1つでもクリア済み
                    return true;
                }
            }

            return false;
        }

        public INotifyItemChangedItem<bool> IsAcquiredTrophy => Repository.IsAcquiredTrophy;
        public void SetAcquireTrophy()
        {
            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.IsAcquiredTrophy), InventoryItemChangedArg.Update(true)));
            Parent.SaveSyncResult();
        }
        public void DebugResetIsAcquiredTrophy()
        {
            Repository.ChangeImmediate(new SyncDifferenceItem(nameof(Repository.IsAcquiredTrophy), InventoryItemChangedArg.Update(false)));
            Parent.SaveSyncResult();
        }

        public int? NextHintDramaId()
        {
            if (_hintDramaIdRandomChooser == null)
            {
                // Built once on first use. If GetDrama yields null, the chooser returns null on
                // every call.
                _hintDramaIdRandomChooser = new DramaMasterIdRandomChooser(Masters.GetDrama(12));
            }
            return _hintDramaIdRandomChooser.Next();
        }

        public int? NextGiftFromFairyDramaId()
        {
            if (_giftFromFairyDramaIdRandomChooser == null)
            {
                _giftFromFairyDramaIdRandomChooser = new DramaMasterIdRandomChooser(Masters.GetDrama(13));
            }
            return _giftFromFairyDramaIdRandomChooser.Next();
        }

        public int? NextRancherDramaId()
        {
            if (_rancherDramaIdRandomChooser == null)
            {
                _rancherDramaIdRandomChooser = new DramaMasterIdRandomChooser(Masters.GetDrama(15));
            }
            return _rancherDramaIdRandomChooser.Next();
        }

        // ドラママスタのドラマIDをランダムに返却する
        private class DramaMasterIdRandomChooser
        {
            private int _index;
            private int[] _dramaIds;
            /// <summary>
            /// _dramaIds stays null when the master is null or has no dramas, and Next reports that
            /// as null.
            /// </summary>
            public DramaMasterIdRandomChooser(DramaMaster dramaMaster)
            {
                if (dramaMaster == null)
                {
                    return;
                }

                var dramaIds = dramaMaster.Dramas.EmptyIfNull().Select(x => x.Id).ToArray();

                if (dramaIds.Length <= 0)
                {
                    return;
                }

                // The array is shuffled before the first call, so the first round is random too.
                _dramaIds = dramaIds.InplaceShuffle(new XorshiftRandom());
            }
            public int? Next()
            {
                if (_dramaIds == null)
                {
                    return null;
                }
                // Ids are returned in shuffled order. After the last one, the index wraps to 0 and
                // the array is reshuffled in place, so each id appears once per round. Example:
                // with 3 ids, calls 1 to 3 return all of them, and the third call triggers the
                // reshuffle.
                var id = _dramaIds[_index++];
                if (_index == _dramaIds.Length)
                {
                    _index = 0;
                    _dramaIds.Shuffle(new XorshiftRandom());
                }
                return id;
            }
        }
    }
}
