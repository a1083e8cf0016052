/*
 * Holds one record of 29 properties (counters, item and id lists, action records, flags and a
 * timestamp) and exposes them to the serialization layer by integer index. The static constructor
 * registers a field table with TypeRepository whose indices 0–28 are the same numbers the Get and
 * Set switches use, plus a factory that builds an empty instance through the all-optional
 * constructor. The value-typed fields (ints, the nullable int, bools and the DateTimeOffset) are
 * also reachable through GetNumber and SetNumber, and these are exactly the fields marked true in
 * the table. Once the fields are filled, SetRepository hands the MasterRepository to this object
 * and to the elements of six of its arrays.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;

namespace BrateVo.DotRike
{
	public partial class SyncResult : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
	{
		/// <summary>
		/// Stays null until IDependent.SetRepository is called; it is protected, so derived types
		/// can read it as well.
		/// </summary>
		protected MasterRepository _masters;

		public int Gold { get; set; }
		public int Medal { get; set; }
		public int ExpeditionTicket { get; set; }
		public Id[] EquippedItemIds { get; set; }
		public Item[] BaggageItems { get; set; }
		public Item[] StorehouseItems { get; set; }
		public int? LatestSelectedCharacterId { get; set; }
		public Id[] UnlockedCharacterIds { get; set; }
		public ActionRecordDungeon[] DungeonRecords { get; set; }
		public GalleryAchievement[] GalleryAchievements { get; set; }
		public ActionRecordExpedition[] ExpeditionRecords { get; set; }
		public ExpeditionExecInfo[] ExpeditionExecInfos { get; set; }
		public ReadDrama[] ReadDramas { get; set; }
		public ReadTips[] ReadTips { get; set; }
		public bool IsOpeningRead { get; set; }
		public bool IsAchievedTimeAttack { get; set; }
		public Id[] PurchasedShopMasterIds { get; set; }
		public Id[] ShopLineupIds { get; set; }
		public Id[] DungeonLineupIds { get; set; }
		public bool IsAcquiredBread { get; set; }
		public Id[] OpenedDungeonRewardGiftIds { get; set; }
		public Id[] OpenedOneTimeGiftIds { get; set; }
		public Id[] OpenedGalleryGiftIds { get; set; }
		public DateTimeOffset OpenedDailyGiftDateTime { get; set; }
		public int TotalDungeonPlayTimeSeconds { get; set; }
		public bool IsAcquiredTrophy { get; set; }
		public EquippedHeadgear[] EquippedHeadgears { get; set; }
		public Id[] AcquiredItemIds { get; set; }
		public FavoriteMonster[] FavoriteMonsters { get; set; }

		/// <summary>
		/// Every parameter is optional so the registered factory can call new SyncResult() with no
		/// arguments; arrays then stay null rather than empty, which is why SetRepository checks
		/// each array before using it. Example: new SyncResult(gold: 5) gives Gold 5, Medal 0,
		/// BaggageItems null and LatestSelectedCharacterId null.
		/// </summary>
		public SyncResult(int gold = 0, int medal = 0, int expeditionTicket = 0, Id[] equippedItemIds = null, Item[] baggageItems = null, Item[] storehouseItems = null, int? latestSelectedCharacterId = default, Id[] unlockedCharacterIds = null, ActionRecordDungeon[] dungeonRecords = null, GalleryAchievement[] galleryAchievements = null, ActionRecordExpedition[] expeditionRecords = null, ExpeditionExecInfo[] expeditionExecInfos = null, ReadDrama[] readDramas = null, ReadTips[] readTips = null, bool isOpeningRead = false, bool isAchievedTimeAttack = false, Id[] purchasedShopMasterIds = null, Id[] shopLineupIds = null, Id[] dungeonLineupIds = null, bool isAcquiredBread = false, Id[] openedDungeonRewardGiftIds = null, Id[] openedOneTimeGiftIds = null, Id[] openedGalleryGiftIds = null, DateTimeOffset openedDailyGiftDateTime = default, int totalDungeonPlayTimeSeconds = 0, bool isAcquiredTrophy = false, EquippedHeadgear[] equippedHeadgears = null, Id[] acquiredItemIds = null, FavoriteMonster[] favoriteMonsters = null)
		{
			this.Gold = gold;
			this.Medal = medal;
			this.ExpeditionTicket = expeditionTicket;
			this.EquippedItemIds = equippedItemIds;
			this.BaggageItems = baggageItems;
			this.StorehouseItems = storehouseItems;
			this.LatestSelectedCharacterId = latestSelectedCharacterId;
			this.UnlockedCharacterIds = unlockedCharacterIds;
			this.DungeonRecords = dungeonRecords;
			this.GalleryAchievements = galleryAchievements;
			this.ExpeditionRecords = expeditionRecords;
			this.ExpeditionExecInfos = expeditionExecInfos;
			this.ReadDramas = readDramas;
			this.ReadTips = readTips;
			this.IsOpeningRead = isOpeningRead;
			this.IsAchievedTimeAttack = isAchievedTimeAttack;
			this.PurchasedShopMasterIds = purchasedShopMasterIds;
			this.ShopLineupIds = shopLineupIds;
			this.DungeonLineupIds = dungeonLineupIds;
			this.IsAcquiredBread = isAcquiredBread;
			this.OpenedDungeonRewardGiftIds = openedDungeonRewardGiftIds;
			this.OpenedOneTimeGiftIds = openedOneTimeGiftIds;
			this.OpenedGalleryGiftIds = openedGalleryGiftIds;
			this.OpenedDailyGiftDateTime = openedDailyGiftDateTime;
			this.TotalDungeonPlayTimeSeconds = totalDungeonPlayTimeSeconds;
			this.IsAcquiredTrophy = isAcquiredTrophy;
			this.EquippedHeadgears = equippedHeadgears;
			this.AcquiredItemIds = acquiredItemIds;
			this.FavoriteMonsters = favoriteMonsters;
		}

		/// <summary>
		/// Runs once before the type is first used. Each table entry's index is the number the Get,
		/// Set, GetNumber and SetNumber switches use, so adding or reordering a field means
		/// changing the table and every switch together. The last argument of an entry is true for
		/// exactly the ten indices the numeric accessors handle (0, 1, 2, 6, 14, 15, 19, 23, 24,
		/// 25) and false for all the arrays.
		/// </summary>
		static SyncResult()
		{
			TypeRepository.Register(typeof(SyncResult), new ComplexTypeInfo(typeof(SyncResult), new RecordFieldInfo[]
			{
				new RecordFieldInfo(typeof(int), "gold", 0, true),
				new RecordFieldInfo(typeof(int), "medal", 1, true),
				new RecordFieldInfo(typeof(int), "expedition_ticket", 2, true),
				new RecordFieldInfo(typeof(Id[]), "equipped_item_ids", 3, false),
				new RecordFieldInfo(typeof(Item[]), "baggage_items", 4, false),
				new RecordFieldInfo(typeof(Item[]), "storehouse_items", 5, false),
				new RecordFieldInfo(typeof(int?), "latest_selected_character_id", 6, true),
				new RecordFieldInfo(typeof(Id[]), "unlocked_character_ids", 7, false),
				new RecordFieldInfo(typeof(ActionRecordDungeon[]), "dungeon_records", 8, false),
				new RecordFieldInfo(typeof(GalleryAchievement[]), "gallery_achievements", 9, false),
				new RecordFieldInfo(typeof(ActionRecordExpedition[]), "expedition_records", 10, false),
				new RecordFieldInfo(typeof(ExpeditionExecInfo[]), "expedition_exec_infos", 11, false),
				new RecordFieldInfo(typeof(ReadDrama[]), "read_dramas", 12, false),
				new RecordFieldInfo(typeof(ReadTips[]), "read_tips", 13, false),
				new RecordFieldInfo(typeof(bool), "is_opening_read", 14, true),
				new RecordFieldInfo(typeof(bool), "is_achieved_time_attack", 15, true),
				new RecordFieldInfo(typeof(Id[]), "purchased_shop_master_ids", 16, false),
				new RecordFieldInfo(typeof(Id[]), "shop_lineup_ids", 17, false),
				new RecordFieldInfo(typeof(Id[]), "dungeon_lineup_ids", 18, false),
				new RecordFieldInfo(typeof(bool), "is_acquired_bread", 19, true),
				new RecordFieldInfo(typeof(Id[]), "opened_dungeon_reward_gift_ids", 20, false),
				new RecordFieldInfo(typeof(Id[]), "opened_one_time_gift_ids", 21, false),
				new RecordFieldInfo(typeof(Id[]), "opened_gallery_gift_ids", 22, false),
				new RecordFieldInfo(typeof(DateTimeOffset), "opened_daily_gift_date_time", 23, true),
				new RecordFieldInfo(typeof(int), "total_dungeon_play_time_seconds", 24, true),
				new RecordFieldInfo(typeof(bool), "is_acquired_trophy", 25, true),
				new RecordFieldInfo(typeof(EquippedHeadgear[]), "equipped_headgears", 26, false),
				new RecordFieldInfo(typeof(Id[]), "acquired_item_ids", 27, false),
				new RecordFieldInfo(typeof(FavoriteMonster[]), "favorite_monsters", 28, false),
			}, 565074171, () => new SyncResult(), null));
		}

		/// <summary>
		/// Returns the property at the table index as object, with value-type fields boxed. An
		/// index outside 0–28 gives null instead of throwing, so a null result can mean either an
		/// unset array or an unknown index.
		/// </summary>
		object IRecordAccessor.Get(int index)
		{
			switch (index)
			{
				case 0: return Gold;
				case 1: return Medal;
				case 2: return ExpeditionTicket;
				case 3: return EquippedItemIds;
				case 4: return BaggageItems;
				case 5: return StorehouseItems;
				case 6: return LatestSelectedCharacterId;
				case 7: return UnlockedCharacterIds;
				case 8: return DungeonRecords;
				case 9: return GalleryAchievements;
				case 10: return ExpeditionRecords;
				case 11: return ExpeditionExecInfos;
				case 12: return ReadDramas;
				// The property has the same name as its element type ReadTips, so this. makes the
				// member access explicit here and in Set.
				case 13: return this.ReadTips;
				case 14: return IsOpeningRead;
				case 15: return IsAchievedTimeAttack;
				case 16: return PurchasedShopMasterIds;
				case 17: return ShopLineupIds;
				case 18: return DungeonLineupIds;
				case 19: return IsAcquiredBread;
				case 20: return OpenedDungeonRewardGiftIds;
				case 21: return OpenedOneTimeGiftIds;
				case 22: return OpenedGalleryGiftIds;
				case 23: return OpenedDailyGiftDateTime;
				case 24: return TotalDungeonPlayTimeSeconds;
				case 25: return IsAcquiredTrophy;
				case 26: return EquippedHeadgears;
				case 27: return AcquiredItemIds;
				case 28: return FavoriteMonsters;
				default: return null;
			}
		}

		/// <summary>
		/// Gives a numeric view only for the ten value-typed indices; any array index or
		/// out-of-range index returns default(Number). For example, GetNumber(3) for
		/// EquippedItemIds returns default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(int index)
		{
			switch (index)
			{
				case 0: return (Number)Gold;
				case 1: return (Number)Medal;
				case 2: return (Number)ExpeditionTicket;
				// Index 6 is the only nullable field in the numeric set, and the conversion of a
				// null value is handled by Number's explicit operator.
				case 6: return (Number)LatestSelectedCharacterId;
				case 14: return (Number)IsOpeningRead;
				case 15: return (Number)IsAchievedTimeAttack;
				case 19: return (Number)IsAcquiredBread;
				case 23: return (Number)OpenedDailyGiftDateTime;
				case 24: return (Number)TotalDungeonPlayTimeSeconds;
				case 25: return (Number)IsAcquiredTrophy;
			}
			return default(Number);
		}

		/// <summary>
		/// Writes by index with a direct cast, so the runtime type must match exactly: Set(0, 5)
		/// sets Gold, Set(0, 5L) throws InvalidCastException, and Set(0, null) throws because null
		/// cannot be unboxed to int. Unknown indices are ignored without error.
		/// </summary>
		void IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0: Gold = (int)value; break;
				case 1: Medal = (int)value; break;
				case 2: ExpeditionTicket = (int)value; break;
				case 3: EquippedItemIds = (Id[])value; break;
				case 4: BaggageItems = (Item[])value; break;
				case 5: StorehouseItems = (Item[])value; break;
				// The nullable cast accepts null, so Set(6, null) clears the selected character
				// id.
				case 6: LatestSelectedCharacterId = (int?)value; break;
				case 7: UnlockedCharacterIds = (Id[])value; break;
				case 8: DungeonRecords = (ActionRecordDungeon[])value; break;
				case 9: GalleryAchievements = (GalleryAchievement[])value; break;
				case 10: ExpeditionRecords = (ActionRecordExpedition[])value; break;
				case 11: ExpeditionExecInfos = (ExpeditionExecInfo[])value; break;
				case 12: ReadDramas = (ReadDrama[])value; break;
				case 13: this.ReadTips = (ReadTips[])value; break;
				case 14: IsOpeningRead = (bool)value; break;
				case 15: IsAchievedTimeAttack = (bool)value; break;
				case 16: PurchasedShopMasterIds = (Id[])value; break;
				case 17: ShopLineupIds = (Id[])value; break;
				case 18: DungeonLineupIds = (Id[])value; break;
				case 19: IsAcquiredBread = (bool)value; break;
				case 20: OpenedDungeonRewardGiftIds = (Id[])value; break;
				case 21: OpenedOneTimeGiftIds = (Id[])value; break;
				case 22: OpenedGalleryGiftIds = (Id[])value; break;
				case 23: OpenedDailyGiftDateTime = (DateTimeOffset)value; break;
				case 24: TotalDungeonPlayTimeSeconds = (int)value; break;
				case 25: IsAcquiredTrophy = (bool)value; break;
				case 26: EquippedHeadgears = (EquippedHeadgear[])value; break;
				case 27: AcquiredItemIds = (Id[])value; break;
				case 28: FavoriteMonsters = (FavoriteMonster[])value; break;
			}
		}

		/// <summary>
		/// Mirrors GetNumber and converts through Number's explicit operators. Only the ten numeric
		/// indices are written; any other index leaves the object unchanged.
		/// </summary>
		void IRecordNumberAccessor.SetNumber(int index, Number value)
		{
			switch (index)
			{
				case 0: Gold = (int)value; break;
				case 1: Medal = (int)value; break;
				case 2: ExpeditionTicket = (int)value; break;
				case 6: LatestSelectedCharacterId = (int?)value; break;
				case 14: IsOpeningRead = (bool)value; break;
				case 15: IsAchievedTimeAttack = (bool)value; break;
				case 19: IsAcquiredBread = (bool)value; break;
				case 23: OpenedDailyGiftDateTime = (DateTimeOffset)value; break;
				case 24: TotalDungeonPlayTimeSeconds = (int)value; break;
				case 25: IsAcquiredTrophy = (bool)value; break;
			}
		}

		/// <summary>
		/// Reads _masters, so it is null until SetRepository runs.
		/// </summary>
		private MasterRepository MasterRepository => _masters;

		/// <summary>
		/// Stores the repository, then passes it to the elements of the six arrays handed to
		/// DependentExtensions.SetRepository; the Id, record, drama and tips arrays get nothing.
		/// The arrays are read at call time, so an array assigned after this call does not get the
		/// repository until SetRepository runs again.
		/// </summary>
		void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
		{
			_masters = repository;
			// Null arrays are skipped, so an instance built with default arguments can take a
			// repository without failing.
			if (BaggageItems != null) DependentExtensions.SetRepository<Item, MasterRepository>(BaggageItems, repository);
			if (StorehouseItems != null) DependentExtensions.SetRepository<Item, MasterRepository>(StorehouseItems, repository);
			if (GalleryAchievements != null) DependentExtensions.SetRepository<GalleryAchievement, MasterRepository>(GalleryAchievements, repository);
			if (ExpeditionExecInfos != null) DependentExtensions.SetRepository<ExpeditionExecInfo, MasterRepository>(ExpeditionExecInfos, repository);
			if (EquippedHeadgears != null) DependentExtensions.SetRepository<EquippedHeadgear, MasterRepository>(EquippedHeadgears, repository);
			if (FavoriteMonsters != null) DependentExtensions.SetRepository<FavoriteMonster, MasterRepository>(FavoriteMonsters, repository);
		}
	}
}
