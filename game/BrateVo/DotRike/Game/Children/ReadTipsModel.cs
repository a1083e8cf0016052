/*
 * Tracks read tips per dungeon. Marking a tip appends an entry with the next free ID and saves.
 * Read checks match on dungeon and tips ID, and clearing removes either every entry or only those
 * whose tips ID is listed.
 */
using System.Linq;
using GeneratedCommon.Repository;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
	public class ReadTipsModel : ChildModelBase
	{
		/// <summary>Tipsを既読にする</summary>
		public void SetTipsAsRead(int dungeonId, int tipsId)
		{
			//ID設定 最大値＋1 (Max関数は、要素数が0だと例外発生する。AnyかCountでチェック必要)
			var id = 0;
			if (Parent.Repository.ReadTips.Items.Any())
			{
				// The new ID is one above the largest stored ID, so stored IDs 0, 3 and 7 give 8;
				// an empty list keeps 0.
				id = Parent.Repository.ReadTips.Items.Max(x => x.Id) + 1;
			}

			// インスタンス作成
			var readTips = new ReadTips(id, dungeonId, tipsId);

			// DBに追加
			var difItem = new SyncDifferenceItem(
				nameof(SyncRepository.ReadTips),
				InventoryItemChangedArg.Add(readTips));
			Parent.Repository.ChangeImmediate(difItem);

			// 保存
			Parent.SaveSyncResult();
		}

		private bool IsRead(int dungeonId, int tipsId)
		{
			foreach (var read in Parent.Repository.ReadTips.Items)
			{
				// Both dungeonId and tipsId must match, so the same tipsId read in another dungeon
				// does not count as read here.
				if (read.DungeonId == dungeonId && read.TipsId == tipsId)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Tips未読判定</summary>
		public bool IsUnread(int dungeonId, int tipsId)
		{
			return !IsRead(dungeonId, tipsId);
		}

		/// <summary>設定一覧画面でデータ消去で呼び出すメソッド</summary>
		public void ClearReadTips()
		{
			// リセット
			var difItem = new SyncDifferenceItem(
				nameof(SyncRepository.ReadTips),
				InventoryItemChangedArg.Reset<ReadTips>(null));
			Parent.Repository.ChangeImmediate(difItem);

			// 保存
			Parent.SaveSyncResult();
		}

		/// <summary>開封時に指定したTips消去</summary>
		public void ClearTips(int[] tipsIds)
		{
			void SaveReadTips(System.Collections.Generic.List<ReadTips> readTipsList)
			{
				// 消去リストに基づいて変更差分データを作成
				var difItems = new System.Collections.Generic.List<SyncDifferenceItem>();
				foreach (var read in readTipsList)
				{
					difItems.Add(new SyncDifferenceItem(
						nameof(SyncRepository.ReadTips),
						InventoryItemChangedArg.Remove(read)));
				}
				// 差分データから変更実行プロパティセット
				Parent.Repository.ChangeImmediate(difItems.ToArray());
				// 保存
				Parent.SaveSyncResult();
			}

			//指定したTipsを検索し、リストに詰める
			var removeItems = new System.Collections.Generic.List<ReadTips>();
			// Matches on tipsId alone across all dungeons; matching entries are collected first,
			// so no change is applied while the repository items are being enumerated.
			foreach (var read in Parent.Repository.ReadTips.Items)
			{
				//TipsIdが指定した配列に入っている
				if (System.Array.IndexOf(tipsIds, read.TipsId) != -1)
				{
					removeItems.Add(read);
				}
			}
			//対象のTipsが見つかれば、保存処理を呼び出す
			if (removeItems.Count > 0)
			{
				// All removals go into one ChangeImmediate call followed by a single save; when
				// nothing matches, nothing is changed or saved.
				SaveReadTips(removeItems);
			}
		}
	}
}
