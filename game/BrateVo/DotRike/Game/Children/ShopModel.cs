/*
 * Builds the shop lineup and handles purchases. GetSellingItems walks the shop masters, sets each
 * one's NEW flag by comparing it with the lineup IDs saved by UpdateLineup, and yields those whose
 * unlock condition is met and that can still be bought. BuyItem hands product-linked items to
 * ProductModel; for other items it pays through ProductModel.Payment and records the shop ID. Each
 * recording, and each UpdateLineup call, pushes a freshly built lineup to SellingItemChanged
 * subscribers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reactive.Subjects;
using UnityEngine;
using GeneratedCommon;
using GeneratedCommon.Repository;
using WelneLio;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Game.Children
{
	public class ShopModel : ChildModelBase
	{
		#region 依存プロパティ

		private MasterRepository Masters => Parent.Masters;

		private SyncRepository Repository => Parent.Repository;

		/// <summary>所持品アイテム</summary>
		public INotifyItemChangedInventory<Item> BaggageItems => Repository.BaggageItems;

		#endregion

		/// <summary>所有 ゴールド</summary>
		public INotifyItemChangedItem<int> Gold => Repository.Gold;

		/// <summary>所有 メダル</summary>
		public INotifyItemChangedItem<int> Medal => Parent.ItemModel.Medal;

		#region ゲッタ

		//--- 所持品のみ（購入権を得ているが今のパーティには持っていないキャラが使用できるIDも含めた計算）
		public int GetBaggageCapacity(int characterMasterId) => Parent.CharacterModel.GetBaggageCapacity(characterMasterId);

		#endregion
		
		/// <summary>購入候補リスト 変更通知</summary>
		public IObservable<IEnumerable<ShopMaster>> SellingItemChanged => _sellingItemChanged;
		private Subject<IEnumerable<ShopMaster>> _sellingItemChanged = new Subject<IEnumerable<ShopMaster>>();

		/// <summary>購入候補リスト</summary>
		public IEnumerable<ShopMaster> SellingItems => GetSellingItems();

		// 購入候補リスト取得
		private IEnumerable<ShopMaster> GetSellingItems()
		{
			// Every enumeration of SellingItems reruns this loop and rewrites IsNew on the
			// masters, including masters that are skipped below.
			foreach (var master in Masters.Shops)
			{
				//NEWフラグ設定
				master.IsNew = IsNew(master);

				// 解放条件付きの商品は条件を満たした時だけ販売する
				if (master.Discriminator == ShopMasterType.Gold)
				{
					var cond = ((ShopMasterGold)master).UnlockCondition;
					if (!IsUnlocked(cond)) continue;
				}

				// 売り切れていないもののみ列挙
				if (IsAvailablePurchase(master))
				{
					//新商品かに関わらず取得
					yield return master;
				}
			}
		}

		// 解放条件を満たしたか
		private bool IsUnlocked(UnlockConditionDungeon c)
		{
			if (c == null) return true;

			var record = Repository.DungeonRecords.GetItem(c.DungeonMasterId.ToIdentity());
			// A missing dungeon record counts as locked; with a required count of 3, an achieved
			// count of 3 is enough to unlock.
			if (record != null && record.AchievedCount >= c.Count) return true;

			return false;
		}

		// 購入権所持チェック
		private bool IsAvailablePurchase(ShopMaster master)
		{
			// 手に入らなくなるわけではないアイテムは常に購入できる
			if (master.SellingType == SellingType.Anytime) return true;

			//頭装備の場合、全キャラ中に同じものを持っていれば購入不可
			if (master.Item.ItemMaster.Type == ItemCategoryType.Headgear)
			{
				// Headgear already held by any character blocks the purchase, checked by item
				// master ID.
				var haveHeadgearIds = Parent.ItemModel.GetHeadgearItemsForAllCharacters().Select(x => x.Id);
				if (haveHeadgearIds.Contains(master.Item.ItemMasterId)) return false;
			}

			// ショップ品のマスタIDを完全に持っていないなら購入可
			return Repository.PurchasedShopMasterIds.GetItemByAliased(master.Id) == default(Id);
		}
		
		// NEWチェック
		private bool IsNew(ShopMaster master)
		{
			// DBに今回使ったIDが無い場合は初期ロード状態なので初期表示の段階ではNEWは付けない
			if (!Repository.ShopLineupIds.Items.Any()) return false;

			// DBに今回使ったIDが無ければNEW
			return Repository.ShopLineupIds.GetItemByAliased(master.Id) == default(Id);
		}
		
		//ショップで偶然見つけたキャラ装備を使用できるか
		public bool CanEquipShopItem(ShopMaster master)
		{
			//もし装備品できる場合、そのキャラを所持しているか
			if (Parent.ItemModel.TryGetCharacterMaster(master.Item.ItemMasterId, out CharacterMaster charMaster))
			{
				// The item is usable only when it maps to a character master and that character is
				// unlocked; items with no character mapping return false below.
				return Parent.CharacterModel.IsUnlocked(charMaster.Id);
			}
			return false;
		}

		/// <summary>NEWフラグクリア＆リストの入れ替わり通知</summary>
		public void UpdateLineup()
		{
			// IDリストを作成
			var ids = SellingItems.Select(y => new Id(y.Id));

			// DB引数作成
			var difItems = new SyncDifferenceItem[]
			{
				new SyncDifferenceItem(nameof(SyncRepository.ShopLineupIds), InventoryItemChangedArg.Reset(ids))
			};

			// DBリセットを行う
			Repository.ChangeImmediate(difItems);

			// 保存
			Parent.SaveSyncResult();

			// 購入候補変更通知
			_sellingItemChanged.OnNext(SellingItems);
		}

		/// <summary>アイテム購入可能か判定（装備アイテムで対象キャラの空きスロットが無い場合、そのキャラは購入出来ない）</summary>
		public bool CanBuyItem(int characterMasterId, ItemMaster itemMaster)
		{
			// ポシェット装備はスルー
			if(itemMaster.Type == ItemCategoryType.Pocket) return true;
			// 頭装備はスルー
			if (itemMaster.Type == ItemCategoryType.Headgear) return true;
			// 秘薬装備はスルー
			if (itemMaster.Type == ItemCategoryType.Cordial) return true;
			// 首飾り装備はスルー
			if (itemMaster.Type == ItemCategoryType.Accessory) return true;

			// Only items outside the four equipment types above take baggage space: with a
			// capacity of 10, 9 held items allow the purchase and 10 do not.
			return BaggageItems.Items.Count() < GetBaggageCapacity(characterMasterId);
		}

		/// <summary>アイテム購入（支払い + 処理）</summary>
		/// <returns>アイテム購入に成功したか</returns>
		public bool BuyItem(ShopMaster master)
		{
			// マスタ紐付き品はこちらで支払いと同時に処理を完了させて終了
			var prod = master.GetProductMaster();
			// Product-linked items are paid for and granted entirely by ProductModel.BuyItem, so
			// the steps below only run for items without a product.
			if (prod != null) return Parent.ProductModel.BuyItem(prod);

			// 支払えなかった場合は失敗
			if (!Parent.ProductModel.Payment(master.GetPrice())) return false;

			// 支払いが成功したら処理を行う
			AddPurchasedShopMasterId(master.Id);

			// アイテムを所持品に追加
			Parent.ItemModel.AddBaggageItems(new RewardItem[] { master.Item });

			return true;
		}

		internal void AddPurchasedShopMasterId(int shopMasterId)
		{
			var refId = new Id(shopMasterId);

			// Copies the stored IDs, adds the new one if it is absent, and writes the whole
			// collection back as a Reset; a duplicate ID skips the write and save but still sends
			// the notification, in which a bought item no longer appears unless its selling type
			// is Anytime.
			var pids = Repository.PurchasedShopMasterIds.Items.ToList();

			// 買ったIDが含まれているかチェック
			// 無ければ保存
			if (!pids.Contains(refId))
			{
				pids.Add(refId);
				Repository.ChangeImmediate(new SyncDifferenceItem(
					nameof(SyncRepository.PurchasedShopMasterIds),
					InventoryItemChangedArg.Reset(pids.Select(x => new Id(x.Value)))));
				Parent.SaveSyncResult();
			}

			// 購入済みを入れたリストで変更通知
			_sellingItemChanged.OnNext(SellingItems);
		}
	}
}
