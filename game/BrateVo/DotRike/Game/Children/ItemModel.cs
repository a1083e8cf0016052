/*
 * Keeps the player's items and money: the adventure bag, the storehouse, equipped item ids,
 * per-character headgear, gold and medals, all read through Parent's SyncRepository and described
 * with master data from Parent.Masters. Writes replace a whole collection or value through
 * Repository.ChangeImmediate with a SyncDifferenceItem keyed by the stored field name, and are
 * usually followed by Parent.SaveSyncResult. New items get consecutive ids starting just above the
 * largest id held in the bag or storehouse (GetMaxItemId). Bag and storehouse resets also add
 * gallery achievement differences to the same change. Changes to the bread flag, bag or storehouse
 * push a recomputed CanAcquisitionBread to subscribers.
 */
using GeneratedCommon.Dependency;
using GeneratedCommon.Repository;
using WelneLio.Inventories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;

namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// 所持金周りのモデルです。
	/// </summary>
	public class ItemModel : ChildModelBase
	{
		/// <summary>
		/// ゴールドの値の上限 
		/// </summary>
		public const int MaximumGoldValue = 999999999;

		/// <summary>
		/// メダルの値の上限 
		/// </summary>
		public const int MaximumMedalValue = 999999999;


		/// <summary>
		/// Master data is read through the parent on each access, so this model holds no copy of
		/// it.
		/// </summary>
		private MasterRepository Masters => Parent.Masters;

		private SyncRepository Repository => Parent.Repository;


		/// <summary> 装備中アイテム </summary>
		public WelneLio.Inventories.INotifyItemChangedInventory<Id> EquippedItemIds => Repository.EquippedItemIds;

		/// <summary> 冒険バック </summary>
		public WelneLio.Inventories.INotifyItemChangedInventory<Item> BaggageItems => Repository.BaggageItems;

		/// <summary> 倉庫 </summary>
		public WelneLio.Inventories.INotifyItemChangedInventory<Item> StorehouseItems => Repository.StorehouseItems;

		/// <summary> 装備中アイテム(頭装備) </summary>
		public WelneLio.Inventories.INotifyItemChangedInventory<EquippedHeadgear> EquippedHeadgears => Repository.EquippedHeadgears;

		/// <summary> ゴールド </summary>
		public WelneLio.Inventories.INotifyItemChangedItem<int> Gold => Repository.Gold;

		/// <summary> メダル </summary>
		public WelneLio.Inventories.INotifyItemChangedItem<int> Medal => Repository.Medal;

		/// <summary>
		/// 倉庫の最大量
		/// </summary>
		public int StorehouseCapacity => (int)(Parent.Masters.StorehouseSettingMaster.DefaultStorehouseCapacity + AdditionalStorehouseCapacity);

		/// <summary>
		/// 倉庫の追加分
		/// </summary>
		public int AdditionalStorehouseCapacity => GetPurchasedExtendStorehouse().Sum(x => x.Item.Value);

		/// <summary>
		/// 倉庫容量をまだ拡張できるか
		/// </summary>
		public bool CanExtendStorehouse
		{
			// Returns true as soon as one storehouse-extension shop entry is found unpurchased;
			// with no extension entries at all the result is false.
			get
			{
				foreach (var shop in Masters.Shops)
				{
					if (shop.Item.ItemMaster.Type is ItemCategoryType.StorehouseExtension)
					{
						// A lookup result equal to default(Id) is read as "not purchased";
						// GetPurchasedExtendStorehouse uses the same test inverted, so the two
						// stay consistent.
						var purchasedShop = Repository.PurchasedShopMasterIds.GetItemByAliased(shop.Id);
						if (purchasedShop == default(Id))
						{
							return true;
						}
					}
				}

				return false;
			}
		}


		/// <summary>
		/// 装備中のアイテム
		/// </summary>
		public IEnumerable<Item> EquippedItems => EquippedItemIds.Items.Select(x => BaggageItems.GetItem(x.Value.ToIdentity()));

		/// <summary>
		/// 武器
		/// </summary>
		public Item EquippedWeapon => EquippedItems?.FirstOrDefault(x => x.ItemMaster.Type is ItemCategoryType.Weapon);

		/// <summary>
		/// 盾
		/// </summary>
		public Item EquippedShield => EquippedItems?.FirstOrDefault(x => x.ItemMaster.Type is ItemCategoryType.Shield);

		/// <summary>
		/// カバンの中身が溢れているか
		/// </summary>
		public bool IsBaggageFull(int characterMasterId) => BaggageItems.Items.Count() >= Parent.ShopModel.GetBaggageCapacity(characterMasterId);

		/// <summary>
		/// 追加購入した倉庫容量拡張
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ShopMaster> GetPurchasedExtendStorehouse()
		{
			// Lazily yields each storehouse-extension shop entry whose id is in the purchased
			// list. StorehouseCapacity sums Item.Value over these, e.g. a default of 100 with
			// purchased extensions of 20 and 30 gives 150.
			foreach (var shop in Masters.Shops)
			{
				if (shop.Item.ItemMaster.Type is ItemCategoryType.StorehouseExtension)
				{
					var purchasedShop = Repository.PurchasedShopMasterIds.GetItemByAliased(shop.Id);
					if (purchasedShop != default(Id))
					{
						yield return shop;
					}

				}
			}
		}

		/// <summary>
		///  装備した頭装備
		/// </summary>
		/// <param name="characterMasterId"></param>
		/// <returns></returns>
		public ItemMaster GetEquippedHeadgear(int characterMasterId)
		{
			// Each character holds at most one entry here because EquipHeadgear drops a
			// character's old entry before adding the new one; no entry gives null.
			foreach (var eh in EquippedHeadgears.Items)
			{
				if (eh.CharacterMasterId == characterMasterId)
				{
					return eh.ItemMaster;
				}
			}

			return null;
		}

		/// <summary>
		/// キャラクターが装備可能な頭装備を取得する
		/// </summary>
		/// <param name="characterMasterId"></param>
		/// <returns></returns>
		public IEnumerable<ItemMaster> GetHeadgearItems(int characterMasterId)
		{
			// Only headgear the player has bought or found is returned, ordered by the master's
			// Order value; a character with no HeadgearItemIds gives an empty sequence.
			var characterMaster = Masters.GetCharacter(characterMasterId);

			if (characterMaster.HeadgearItemIds == null)
			{
				return Enumerable.Empty<ItemMaster>();
			}

			return GetHeadgearItems(characterMaster).ToArray().OrderBy(x => x.Order);
		}

		/// <summary>
		/// 全キャラクターの頭装備を取得
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ItemMaster> GetHeadgearItemsForAllCharacters()
		{
			// Results of all characters are joined into one list before a single OrderBy, so the
			// order is global and not per character.
			var list = new List<ItemMaster>();
			foreach (var character in Masters.Characters)
			{
				list.AddRange(GetHeadgearItems(character));
			}

			return list.OrderBy(x => x.Order);
		}

		/// <summary>
		/// キャラクターに設定されている頭装備アイテムを取得する
		/// 購入した or 入手したアイテム一覧で絞り込む
		/// </summary>
		/// <param name="characterMaster"></param>
		/// <returns></returns>
		private IEnumerable<ItemMaster> GetHeadgearItems(CharacterMaster characterMaster)
		{
			// Yields a headgear master if any purchased shop entry sells that item master, or else
			// if the acquired-item list holds its id; each enumeration re-reads the repository.
			foreach (var m in characterMaster.HeadgearItemMasters)
			{
				//商店購入品
				if (Repository.PurchasedShopMasterIds.Items.Any(x => Masters.GetShop(x.Value).Item.ItemMasterId == m.Id))
				{
					yield return m;
				}
				//冒険中入手品
				else if (Repository.AcquiredItemIds.GetItem(m.Id.ToIdentity()) != default(Id))
				{
					yield return m;
				}
			}
		}


		/// <summary>
		/// パンを拾得済みか
		/// </summary>
		private bool IsAcquiredBread => Repository.IsAcquiredBread.Item;

		/// <summary>
		/// [rx] パンを入手できるかが変化したとき通知
		/// </summary>
		public IObservable<bool> CanAcquisitionBreadChanged => _canAcquisitionBreadChanged;

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Initialize()
		{
			// The three subscriptions push a freshly computed CanAcquisitionBread into the
			// BehaviorSubject field, which starts at false and hands its latest value to each new
			// subscriber.
			base.Initialize();

			//パンを拾得したら通知
			Repository.IsAcquiredBread.Changed.Subscribe(_ => _canAcquisitionBreadChanged.OnNext(CanAcquisitionBread));
			Repository.BaggageItems.Changed.Subscribe(_ => _canAcquisitionBreadChanged.OnNext(CanAcquisitionBread));
			Repository.StorehouseItems.Changed.Subscribe(_ => _canAcquisitionBreadChanged.OnNext(CanAcquisitionBread));
		}


		/// <summary>
		/// 現在所持している最大アイテムIDを返却する
		/// </summary>
		/// <returns></returns>
		public int GetMaxItemId()
		{
			// Ids are searched across both bag and storehouse so a new id is unique in both; e.g.
			// bag ids 3 and 7 and storehouse id 5 give 7, and callers use 8 next. Empty containers
			// give 0, so the first id is 1.
			var items = BaggageItems.Items.Concat(StorehouseItems.Items);
			return items.Any() ? items.Max(x => x.Id) : 0;
		}

		/// <summary>
		/// アイテムを装備する
		/// </summary>
		public void Equip(Item item)
		{
			// Items whose category cannot be equipped are ignored without saving.
			if (!item.ItemMaster.Type.CanEquip())
			{
				return;
			}

			// Works on a copy of the equipped ids and writes it back in one reset.
			var equippedItemIds = EquippedItemIds.Items.ToList();

			//装備済であれば解除する
			if (equippedItemIds.Contains<Id>(new Id(item.Id)))
			{
				// Equipping an already equipped item toggles it off.
				equippedItemIds.Remove(new Id(item.Id));
			}
			else
			{
				//同じ種類の武器は削除する
				var removeItemIds = BaggageItems.Items.Where(x => x.ItemMaster.Type == item.ItemMaster.Type).Select(x => x.Id).ToArray();
				// Clears every equipped id whose bag item has the same category type, so one item
				// per category stays equipped; e.g. equipping sword B while sword A is worn
				// removes A and adds B.
				equippedItemIds.RemoveAll(x => removeItemIds.Contains(x.Value));

				//追加
				equippedItemIds.Add(new Id(item.Id));
			}

			//保存
			ResetEquipmentItemIds(equippedItemIds.Select(x => x.Value).ToArray());

			// ResetEquipmentItemIds does not save on its own, so the save happens here.
			Parent.SaveSyncResult();

		}

		/// <summary>
		/// キャラクターに頭装備をつける
		/// </summary>
		public void EquipHeadgear(int characterMasterId, int? itemMasterId)
		{
			// Keeps only other characters' headgear, dropping this character's entry; a null
			// itemMasterId therefore removes the headgear.
			var equipedHeadgear = EquippedHeadgears.Items.Where(x => x.CharacterMasterId != characterMasterId).ToList();

			//付け替え・外し
			if (itemMasterId != null)
			{
				var item = new EquippedHeadgear(characterMasterId, itemMasterId.Value);
				// The new entry is given the masters before it is stored, as the other
				// item-creating paths here also do.
				item.SetRepository(Masters);
				equipedHeadgear.Add(item);
			}

			//保存
			Repository.ChangeImmediate(new SyncDifferenceItem("EquippedHeadgears", InventoryItemChangedArg.Reset(equipedHeadgear)));
			Parent.SaveSyncResult();
		}


		/// <summary>
		/// 装備中アイテムを更新
		/// </summary>
		/// <param name="ids"></param>
		public void ResetEquipmentItemIds(int[] ids)
		{
			// Replaces the whole equipped list; the caller decides whether to call
			// Parent.SaveSyncResult afterwards.
			Repository.ChangeImmediate(new SyncDifferenceItem("EquippedItemIds", InventoryItemChangedArg.Reset(ids.Select(x => new Id(x)))));
		}

		/// <summary>
		/// 頭装備アイテムを装備できるキャラクターを取得する
		/// </summary>
		/// <param name="itemMasterId"></param>
		/// <param name="characterMaster"></param>
		/// <returns></returns>
		public bool TryGetCharacterMaster(int itemMasterId, out CharacterMaster characterMaster)
		{
			characterMaster = null;
			// Returns the first character, in master order, whose headgear list contains the item
			// master id; with none, the result is false and characterMaster stays null.
			foreach (var character in Masters.Characters)
			{
				if (character.HeadgearItemIds.Contains(itemMasterId))
				{
					characterMaster = character;
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// ダンジョンで収集したアイテムを反映する
		/// </summary>
		/// <param name="dungeonPlayerBaggages"></param>
		public void MovePlayerBaggageFromDungeonToHome(int[] dungeonPlayerEquippedItemIds, Item[] dungeonPlayerBaggages)
		{
			// New ids start above every id now in the bag or storehouse, so they cannot clash with
			// the items being replaced; e.g. a current maximum of 10 gives dungeon items ids 11,
			// 12 and so on.
			var maxItemId = GetMaxItemId() + 1;

			var items = new List<Item>();
			var equippedItemIds = new List<int>();
			foreach (var dungeonPlayerBaggage in dungeonPlayerBaggages)
			{
				// The id counter advances before the broken-treasure check, so a skipped item
				// still uses up an id.
				var item = new Item(maxItemId++, dungeonPlayerBaggage.ItemMasterId, dungeonPlayerBaggage.Value, dungeonPlayerBaggage.BonusAbility, dungeonPlayerBaggage.IsCursed);
				item.SetRepository(Masters);

				if (item.ItemMaster.Type == ItemCategoryType.BrokenTreasure)
				{
					continue;// 壊れたお宝は持ち帰れない
				}

				items.Add(item);

				//冒険中に着けていれば
				if (Array.IndexOf(dungeonPlayerEquippedItemIds, dungeonPlayerBaggage.Id) != -1)
				{
					// Dungeon equipment ids refer to the dungeon item ids, so each one is mapped
					// to the new home id here; e.g. a dungeon item 2 that was equipped and became
					// item 12 is saved as equipped id 12.
					equippedItemIds.Add(item.Id);
				}

			}

			// Equipped ids are written first, then the bag is replaced by the returned items
			// alone; the bag reset also saves.
			ResetEquipmentItemIds(equippedItemIds.ToArray());

			ResetBaggageItem(items.ToArray());
		}

		/// <summary>
		/// カバンの中身を更新
		/// </summary>
		/// <param name="items"></param>
		public void ResetBaggageItem(Item[] items)
		{
			// Items get the masters before the reset, and the gallery step reads their
			// ItemMasterId.
			foreach (var item in items)
			{
				item.SetRepository(Masters);
			}

			var differenceItems = new List<SyncDifferenceItem>();
			differenceItems.Add(new SyncDifferenceItem("BaggageItems", InventoryItemChangedArg.Reset(items)));

			//入手したらギャラリー履歴確認
			var galleryAchievements = Parent.GalleryModel.CreateGalleryAchievementItems(items.Select(x => x.ItemMasterId), false);
			differenceItems.AddRange(Parent.GalleryModel.GetGalleryAchievementSyncDifferenceItems(galleryAchievements));

			Repository.ChangeImmediate(differenceItems.ToArray());
			Parent.SaveSyncResult();
		}

		/// <summary>
		/// 冒険バックにアイテム増減
		/// </summary>
		/// <param name="itemMasterId"></param>
		/// <param name="value"></param>
		public void AddBaggageItem(int itemMasterId, int value)
		{
			// Adds one item without any capacity check, with the next free id.
			var item = new Item(Parent.ItemModel.GetMaxItemId() + 1, itemMasterId, value);
			AddBaggageItems(new Item[] { item });
		}

		/// <summary>
		/// 冒険バックにアイテム増減
		/// </summary>
		/// <param name="items"></param>
		public void AddBaggageItems(Item[] items)
		{
			// The bag is rebuilt as current items followed by the new ones, then replaced in one
			// reset.
			var currentItems = BaggageItems.Items.ToArray();

			var concatItems = currentItems.Concat(items);
			ResetBaggageItem(concatItems.ToArray());
		}

		/// <summary>
		/// 冒険バックにアイテム増減
		/// </summary>
		/// <param name="rewards"></param>
		public void AddBaggageItems(RewardItem[] rewards)
		{
			// Gold, medals and tickets in the rewards are applied inside AddRepositoryItems; only
			// the remaining items reach the bag.
			AddBaggageItems(AddRepositoryItems(rewards));
		}

		/// <summary>
		/// 倉庫にアイテム増減
		/// </summary>
		/// <param name="items"></param>
		internal void ResetStorehouseItem(Item[] items)
		{
			foreach (var item in items)
			{
				item.SetRepository(Masters);
			}

			//変更の反映
			var differenceItems = new List<SyncDifferenceItem>();
			// Mirrors ResetBaggageItem: the storehouse reset and its gallery differences go into
			// one change, then a save.
			differenceItems.Add(new SyncDifferenceItem("StorehouseItems", InventoryItemChangedArg.Reset(items)));

			//入手したらギャラリー履歴確認
			var galleryAchievements = Parent.GalleryModel.CreateGalleryAchievementItems(items.Select(x => x.ItemMasterId), false);
			differenceItems.AddRange(Parent.GalleryModel.GetGalleryAchievementSyncDifferenceItems(galleryAchievements));

			Repository.ChangeImmediate(differenceItems.ToArray());
			Parent.SaveSyncResult();
		}

		/// <summary>
		/// 倉庫にアイテム増減
		/// </summary>
		/// <param name="itemMasters"></param>
		public void DebugAddStorehouseItems(IEnumerable<ItemMaster> itemMasters)
		{
			var maxItemId = Parent.ItemModel.GetMaxItemId() + 1;

			var items = new List<Item>();
			foreach (var itemMaster in itemMasters)
			{
				// Currency-like categories are not stored as items and are skipped; each other
				// master becomes one item with value 1.
				switch (itemMaster.Type)
				{
					case ItemCategoryType.Gold:
						continue;
					case ItemCategoryType.ExpeditionTicket:
						continue;
					case ItemCategoryType.Medal:
						continue;
				}

				items.Add(new Item(maxItemId++, itemMaster.Id, 1));
			}

			// With nothing left to add, no change or save is made.
			if (items.Any())
			{
				AddStorehouseItem(items);
			}
		}

		/// <summary>
		/// 倉庫にアイテム増減
		/// </summary>
		/// <param name="items"></param>
		internal void AddStorehouseItem(IEnumerable<Item> items)
		{
			// An empty sequence leaves the storehouse untouched and avoids a save.
			if (items.Any())
			{
				var currentItems = StorehouseItems.Items.ToArray();

				var concatItems = currentItems.Concat(items);
				ResetStorehouseItem(concatItems.ToArray());
			}
		}

		/// <summary>
		/// 倉庫にアイテム増減
		/// </summary>
		/// <param name="rewards"></param>
		public void AddStorehouseItems(RewardItem[] rewards)
		{
			AddStorehouseItem(AddRepositoryItems(rewards));
		}

		/// <summary>
		/// 報酬アイテムから増減差分のアイテムを追加を行う
		/// </summary>
		/// <param name="rewards"></param>
		/// <returns></returns>
		private Item[] AddRepositoryItems(RewardItem[] rewards)
		{
			// Gallery and storehouse-extension rewards give no item; expedition tickets go
			// straight to ExpeditionModel; gold and medals are summed and applied once after the
			// loop; everything else becomes an item with consecutive ids.
			var maxItemId = Parent.ItemModel.GetMaxItemId() + 1;

			var gold = 0;
			var medal = 0;

			var items = new List<Item>();
			foreach (var reward in rewards)
			{
				switch (reward.ItemMaster.Type)
				{
					// ギャラリーアイテムはギャラリーに生成する際に追加される
					case ItemCategoryType.Gallery: continue;
					// 掘り出し物はダンジョンで追加する
					case ItemCategoryType.StorehouseExtension: continue;

					case ItemCategoryType.Gold:// ゴールド
						gold += reward.Value;
						continue;

					case ItemCategoryType.ExpeditionTicket:// 遠征チケット
						Parent.ExpeditionModel.AddExpeditionTicket(reward.Value);
						continue;

					case ItemCategoryType.Medal:// メダル
						medal += reward.Value;
						continue;
				}

				items.Add(new Item(maxItemId++, reward.ItemMasterId, reward.Value));
			}

			//増減
			if (gold > 0)
			{
				AddGold(gold);
			}
			if (medal > 0)
			{
				AddMedal(medal);
			}
			return items.ToArray();

		}

		/// <summary>
		/// パンを入手できる状態か
		/// </summary>
		public bool CanAcquisitionBread
		{
			get
			{
				// Bread can be picked up only once: the stored flag, a missing bread master, or
				// bread already in the bag or storehouse each give false.
				if (IsAcquiredBread)
				{
					return false;
				}

				var breadItemMaster = Masters.DungeonSettingMaster.BreadItemMaster;
				if (breadItemMaster == null)
				{
					return false;
				}

				if (BaggageItems.Items.Any(x => x.ItemMasterId == breadItemMaster.Id) ||
					StorehouseItems.Items.Any(x => x.ItemMasterId == breadItemMaster.Id)
				)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// 冒険バックにパンを追加する
		/// </summary>
		/// <param name="characterMasterId"></param>
		public bool AddBread(int characterMasterId)
		{
			//バッグが満タン
			if (IsBaggageFull(characterMasterId))
			{
				// Capacity comes from ShopModel for this character; a full bag adds nothing and
				// returns false.
				return false;
			}

			//パン取得不可能
			var breadItemMaster = Masters.DungeonSettingMaster.BreadItemMaster;
			if (breadItemMaster == null)
			{
				return false;
			}

			//足りないアイテムの冒険バック投入
			var differenceItems = new List<SyncDifferenceItem>();
			// The flag and the bread item go into one ChangeImmediate, so subscribers see both
			// changes together.
			differenceItems.Add(new SyncDifferenceItem("IsAcquiredBread", InventoryItemChangedArg.Update(true)));

			// Bread is created with value 0 and appended with an Add difference, not a reset of
			// the bag.
			var item = new Item(Parent.ItemModel.GetMaxItemId() + 1, breadItemMaster.Id, 0);
			item.SetRepository(Masters);
			differenceItems.Add(new SyncDifferenceItem("BaggageItems", InventoryItemChangedArg.Add(item)));

			//入手したらギャラリー履歴確認
			var galleryAchievements = Parent.GalleryModel.CreateGalleryAchievementItems(new[] { item.ItemMasterId }, false);
			differenceItems.AddRange(Parent.GalleryModel.GetGalleryAchievementSyncDifferenceItems(galleryAchievements));

			Repository.ChangeImmediate(differenceItems.ToArray());
			Parent.SaveSyncResult();

			return true;
		}

		/// <summary>
		/// ゴールドを増やす
		/// </summary>
		public void AddGold(int addGold)
		{
			var currentGold = Repository.Gold.Item + addGold;
			// The sum is clamped to 0..MaximumGoldValue; e.g. 999999990 plus 20 stores 999999999,
			// and 100 plus -300 stores 0.
			var addGoldItem = Math.Max(0, Math.Min(currentGold, MaximumGoldValue));

			Repository.ChangeImmediate(new SyncDifferenceItem("Gold", InventoryItemChangedArg.Update(addGoldItem)));
			Parent.SaveSyncResult();
		}

		/// <summary>
		/// メダルを増やす
		/// </summary>
		public void AddMedal(int addMedal)
		{
			var currentMedal = Medal.Item + addMedal;
			// Same clamping as AddGold, to 0..MaximumMedalValue.
			var addMedalItem = Math.Max(0, Math.Min(currentMedal, MaximumMedalValue));

			Repository.ChangeImmediate(new SyncDifferenceItem("Medal", InventoryItemChangedArg.Update(addMedalItem)));
			Parent.SaveSyncResult();
		}

		/// <summary>
		/// 指定したIDのアイテムを全部売る
		/// </summary>
		public void SellItem(params int[] ids)
		{
			//装備から除去
			var equippedItemIds = EquippedItemIds.Items.Select(x => x.Value).ToList();
			// Sold ids are unequipped first, so no equipped id points at a removed item.
			equippedItemIds.RemoveAll(x => ids.Contains(x));
			ResetEquipmentItemIds(equippedItemIds.ToArray());

			//売却
			var gold = Repository.BaggageItems.Items.Concat(Repository.StorehouseItems.Items)
				.Where(x => ids.Contains(x.Id))
				.ToArray()
				.Sum(x => x.ItemMaster.GetSellingPrice(x.Value));


			//所持アイテムから削除
			var currentBaggages = BaggageItems.Items.ToList();
			// The price is worked out before this removal, because it is found by searching the
			// current bag and storehouse; each container is reset only if it actually lost an
			// item.
			if (currentBaggages.RemoveAll(x => ids.Contains(x.Id)) > 0)
			{
				ResetBaggageItem(currentBaggages.ToArray());
			}
			var currentStorehouses = StorehouseItems.Items.ToList();
			if (currentStorehouses.RemoveAll(x => ids.Contains(x.Id)) > 0)
			{
				ResetStorehouseItem(currentStorehouses.ToArray());
			}

			//所持金を増加
			AddGold(gold);

		}

		/// <summary>
		/// アイテムリスト状態を反映する(位置の変更時などに利用する)
		/// </summary>
		/// <param name="storehouseItems"></param>
		/// <param name="baggageItems"></param>
		/// <param name="equipmentItemIds"></param>
		private void ResetItems(Item[] storehouseItems, Item[] baggageItems, Id[] equipmentItemIds)
		{
			// Each reset saves on its own, so one move writes the equipment, then the storehouse,
			// then the bag.
			ResetEquipmentItemIds(equipmentItemIds.Select(x => x.Value).ToArray());
			ResetStorehouseItem(storehouseItems);
			ResetBaggageItem(baggageItems);
		}

		/// <summary>
		/// カバンに移動させる
		/// </summary>
		/// <returns></returns>
		public bool MoveToBaggage(int characterMasterId, params int[] ids)
		{
			//カバンに入りきるか判定する
			var baggageCapacity = Parent.CharacterModel.GetBaggageCapacity(characterMasterId);
			// The count uses the number of ids passed, not the number of items found in the
			// storehouse.
			var moveAfterCount = BaggageItems.Items.Count() + ids.Count();
			if (moveAfterCount > baggageCapacity)
			{
				return false;
			}

			// Items keep their ids when moved, and equipped ids are passed back unchanged.
			var moveItems = StorehouseItems.Items.Where(x => ids.Contains(x.Id)).ToArray();
			var elements1 = StorehouseItems.Items.Where(x => !ids.Contains(x.Id)).ToArray();
			var elements2 = BaggageItems.Items.Concat(moveItems).ToArray();
			ResetItems(elements1, elements2, EquippedItemIds.Items.ToArray());

			return true;
		}

		/// <summary>
		/// 倉庫に移動させる
		/// </summary>
		/// <returns></returns>
		public bool MoveToStorehouse(params int[] ids)
		{
			//倉庫に入りきるか判定する
			var capacity = StorehouseCapacity;
			// Capacity includes the purchased extensions via StorehouseCapacity.
			var moveAfterCount = StorehouseItems.Items.Count() + ids.Count();
			if (moveAfterCount > capacity)
			{
				return false;
			}

			//これで取り除けるはず
			var elements1 = EquippedItemIds.Items.Where(x => !ids.Contains(x.Value)).ToArray();
			var elements2 = BaggageItems.Items.Where(x => ids.Contains(x.Id)).ToArray();
			var elements3 = BaggageItems.Items.Where(x => !ids.Contains(x.Id)).ToArray();
			var elements4 = StorehouseItems.Items.Concat(elements2).ToArray();
			ResetItems(elements4, elements3, elements1);

			return true;
		}

		/// <summary>
        /// 矢を1つの矢にまとめます。
        /// </summary>
        /// <param name="arrowItems">矢のアイテム</param>
        private Item[] CompactArrows(IEnumerable<Item> arrowItems)
        {
			// Merges stacks of one item master into stacks of at most 99 and changes the Value of
			// the items passed in; mixed masters are returned unchanged.
			Item[] items = arrowItems.EmptyIfNull().ToArray();
			if (items.Length == 0)
			{
				return items;
			}
			Item head = items[0];
			if (items.All(e => e.ItemMaster.Id == head.ItemMaster.Id) == false)
			{
				// itemMasterIdが違うならcompacしない
				return items;
			}

            // Only the top stack is filled; e.g. values 60, 50, 70: 39 of the 50 fill the first to
            // 99 and the other 11 are pushed, then all 70 go onto 11 giving 81, and the emptied
            // item is dropped, leaving [99, 81].
            var stack = new Stack<Item>();
            foreach (var item in items)
            {
                if (stack.Count == 0)
                {
                    stack.Push(item);
                    continue;
                }
                if (stack.Peek().Value < 99)
                {
                    var numMove = Math.Min(99 - stack.Peek().Value, item.Value);
                    stack.Peek().Value += numMove;
                    item.Value -= numMove;
                }
                if (item.Value > 0)
                {
                    stack.Push(item);
                }
            }
            // A Stack enumerates newest first, so Reverse restores input order and the first item
            // stays at the head.
            return stack.Reverse().ToArray();
        }

		/// <summary>
        /// 現在装備中のアイテムを先頭に並び替えた配列を返却します。
        /// </summary>
        /// <param name="items">アイテムの列挙</param>
        /// <param name="isEquippedItem">現在装備中かを判定するメソッド</param>
        /// <returns>原則装備中のアイテムを先頭に並び替えた配列</returns>
        private Item[] SortByEquipped(IEnumerable<Item> items, Predicate<Item> isEquippedItem)
        {
            // A stable split: equipped items first, each half keeping its input order.
            var equipped = new List<Item>();
            var normal = new List<Item>();
            foreach (var item in items.EmptyIfNull())
            {
                if (isEquippedItem.Invoke(item))
                {
                    equipped.Add(item);
                }
                else
                {
                    normal.Add(item);
                }
            }
            return equipped.Concat(normal).ToArray();
        }

		/// <summary>
        /// アイテムを矢とそれ以外に分割します。
        /// </summary>
        /// <param name="items">アイテムの列挙</param>
        private Tuple<Item[], Item[]> PartitionByArrow(IEnumerable<Item> items)
        {
            // Returns arrows first and all other items second; Sort deconstructs the tuple in that
            // order.
            var arrowList = new List<Item>();
            var nonArrowList = new List<Item>();
            foreach (var item in items.EmptyIfNull())
            {
                if (item.ItemMaster.Type == ItemCategoryType.Arrow)
                {
                    arrowList.Add(item);
                }
                else
                {
                    nonArrowList.Add(item);
                }
            }
            return Tuple.Create(arrowList.ToArray(), nonArrowList.ToArray());
        }

		/// <summary>
        /// 冒険バック/倉庫内のアイテムを所定の順序で並び替えます
        /// </summary>
        /// <param name="type">倉庫の種類</param>
        public void Sort(ItemStorageType type)
        {
            // Arrows are grouped by master and merged, then joined with the other items and
            // ordered by ItemComparer; OrderBy is stable, so equal items keep that order.
            switch (type)
            {
                case ItemStorageType.Baggage:
                    {
                        var (arrow, nonArrow) = PartitionByArrow(BaggageItems.Items);
                        var equippedItemIds = new HashSet<int>(EquippedItemIds.Items.Select(x => x.Value));
                        Predicate<Item> isEquipped = item => equippedItemIds.Contains(item.Id);

                        var sorted = arrow
                            .GroupBy(e => e.ItemMaster.Id)
                            .SelectMany(e => CompactArrows(SortByEquipped(e, isEquipped)))
                            .Concat(nonArrow)
                            .OrderBy(e => e, new ItemComparer(equippedItemIds.ToArray()));
                        ResetBaggageItem(sorted.ToArray());
                        break;
                    }

                case ItemStorageType.Storehouse:
                    {
                        var (arrow, nonArrow) = PartitionByArrow(StorehouseItems.Items);
                        // The storehouse has no equipped items, so groups are merged as they stand
                        // and the comparer gets an empty id list.
                        var sorted = arrow
                            .GroupBy(e => e.ItemMaster.Id)
                            .SelectMany(e => CompactArrows(e))
                            .Concat(nonArrow)
                            .OrderBy(e => e, new ItemComparer(Enumerable.Empty<int>().ToArray()));
                        ResetStorehouseItem(sorted.ToArray());
                        break;
                    }
            }
        }

		/// <summary>
		/// パンを入手することが出来る状態か
		/// </summary>
		private BehaviorSubject<bool> _canAcquisitionBreadChanged = new BehaviorSubject<bool>(false);
	}
}
