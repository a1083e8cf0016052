/*
 * Records which dramas have been read. Each read adds a ReadDrama entry whose ID packs category,
 * drama and character together, applies it to the repository immediately and saves. The unread
 * check scans those stored entries.
 */
using GeneratedCommon.Repository;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
	public class ReadDramaModel : ChildModelBase
	{
		#region 依存プロパティ

		private MasterRepository Masters => Parent.Masters;

		#endregion

		/// <summary>ドラマを既読にする</summary>
		public void SetDramaAsRead(DramaCategory category, int dramaId, int characterMasterId)
		{
			// インスタンス作成
			var readDrama = CreateReadDrama(category, dramaId, characterMasterId);

			// DBに追加
			var difItem = new SyncDifferenceItem(
				nameof(SyncRepository.ReadDramas),
				InventoryItemChangedArg.Add(readDrama));
			Parent.Repository.ChangeImmediate(difItem);

			// 保存
			Parent.SaveSyncResult();
		}

		private ReadDrama CreateReadDrama(DramaCategory category, int dramaId, int characterMasterId)
			=> new ReadDrama(CalcId(category, dramaId, characterMasterId), category, dramaId, characterMasterId);

		// ドラマリード済み判定（共通処理）
		private bool IsRead(DramaCategory category, int dramaId, int? characterMasterId)
		{
			foreach (var read in Parent.Repository.ReadDramas.Items)
			{
				if (read.Category == category && read.DramaId == dramaId)
				{
					// When characterMasterId is null, any entry with the same category and drama
					// counts, whichever character it was read for; with a value, the character
					// must match as well.
					if (characterMasterId.HasValue)
					{
						if (read.CharacterMasterId == characterMasterId.GetValueOrDefault())
						{
							return true;
						}
					}
					else
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>ドラマ未読判定</summary>
		public bool IsUnread(DramaCategory category, int dramaId, int? characterMasterId)
		{
			return !IsRead(category, dramaId, characterMasterId);
		}

		/// <summary>設定一覧画面でデータ消去で呼び出すメソッド</summary>
		public void ClearReadDramas()
		{
			// リセット
			var difItem = new SyncDifferenceItem(
				nameof(SyncRepository.ReadDramas),
				InventoryItemChangedArg.Reset<ReadDrama>(null));
			Parent.Repository.ChangeImmediate(difItem);

			// 保存
			Parent.SaveSyncResult();
		}

		// IDを計算する
		private int CalcId(DramaCategory category, int dramaId, int characterMasterId)
		{
			// Category fills the low 8 bits, dramaId starts at bit 8 and characterMasterId at bit
			// 28: category 3, drama 5, character 1 gives 268435456 | 1280 | 3 = 268436739.
			return (characterMasterId << 28) | (dramaId << 8) | (int)category;
		}
	}
}
