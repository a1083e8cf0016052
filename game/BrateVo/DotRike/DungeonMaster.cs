/*
 * Holds one dungeon's master record: its settings, unlock rules, rewards and per-floor
 * bonus-ability lottery tables, plus progress flags that exist only in save data. The static
 * constructor registers the record's 31 fields by name and index with TypeRepository. The
 * IRecordAccessor and IRecordNumberAccessor members read and write properties by those same
 * indices, so the schema, the switches and the property list must stay aligned. SetRepository
 * hands the MasterRepository to this record and some nested dependents. The lookup properties and
 * LotteryAbility use that repository, so SetRepository has to run before any of them.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;
using WelneLio.Randoms;
using System.Collections.Generic;
using System.Linq;


namespace BrateVo.DotRike
{
    public class DungeonMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        // セーブデータにしか無いフィールド
        public Dictionary<DungeonAchievementType, bool>? Achievement;
        /// <summary>
        /// Like Achievement, these flags have no index in the registered schema, so the record
        /// accessors neither read nor write them.
        /// </summary>
        public bool IsUnlocked;
        public bool IsNew;

        /// <summary>
        /// Null until SetRepository runs. It is the repository that FloorMaster, the help and
        /// character lookups and LotteryAbility resolve ids against.
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// Picks a lottery table for the floor by treating each table's MaxFloor as the length of a
        /// consecutive floor band, then rolls through the repository extension. With MaxFloor
        /// values 10, 10 and 5, floor 15 passes the first running total of 10 and stops at 20, so
        /// the second table is used. Floor 10 still uses the first table, because a floor equal to
        /// the running total belongs to that band. Floor 26 exceeds the total of 25 and gets null.
        /// </summary>
        public BonusAbility? LotteryAbility(ItemMaster itemMaster, int floor, RandomBase random)
        {
            // A dungeon with no tables gives no bonus ability.
            if (BonusAbilityRankLotteryTables == null) return null;

            var floorMax = 0;
            foreach (var bonusAbilityRankLotteryTable in BonusAbilityRankLotteryTables)
            {
                floorMax += bonusAbilityRankLotteryTable.MaxFloor;
                if (floor > floorMax) continue;

                return _masters.LotteryAbility(bonusAbilityRankLotteryTable.Items, itemMaster, random);
            }

            return null;
        }

        #region ダンジョンの種類

        /// <summary>
        /// Each predicate compares DungeonType with one enum value, so at most one of them is true
        /// at a time.
        /// </summary>
        public bool IsNormal => DungeonType == DungeonType.Normal;
        public bool IsTimeAttack => DungeonType == DungeonType.TimeAttack;
        public bool IsTutorial => DungeonType == DungeonType.Tutorial;
        public bool IsPuzzle => DungeonType == DungeonType.Puzzle;
        public bool IsBossRush => DungeonType == DungeonType.BossRush;

        #endregion

        #region 拡張プロパティ

        /// <summary>
        /// A record with no stored value reads as zero continues.
        /// </summary>
        public int MaxContinueCount => MaxContinueCountInternal ?? 0;

        #endregion

        /// <summary>
        /// Properties follow schema index order, from 0 for Id through 30 for Memo, matching the
        /// registration and every accessor switch.
        /// </summary>
        public int Id { get; set; }
        public int FloorId { get; set; }
        public int Order { get; set; }
        public string? DungeonName { get; set; }
        public string? Description { get; set; }
        public int FloorCount { get; set; }
        public int? BossFloor { get; set; }
        public DungeonType DungeonType { get; set; }
        public TimeAttackInfo? TimeAttackInfo { get; set; }
        public Checkpoint? Checkpoint { get; set; }
        public string? UnlockMessage { get; set; }
        public UnlockCondition? UnlockCondition { get; set; }
        public DungeonUnidentifiableItemType UnidentifiableItemType { get; set; }
        public int WeaponAndShieldCurseProbability { get; set; }
        public int AccessoryCurseProbability { get; set; }
        public bool CanBringItem { get; set; }
        public bool? CanCaptureEnemy { get; set; }
        public bool IsOneTime { get; set; }
        public bool? CanAcquireTrophy { get; set; }
        public bool? IsPlayEnding { get; set; }
        public int? DungeonEnteredHelpId { get; set; }
        public int? DungeonClearedHelpId { get; set; }
        public int[]? ApprovedCharacterIds { get; set; }
        public BonusAbilityRankLotteryTable[]? BonusAbilityRankLotteryTables { get; set; }
        public DungeonReward[]? DungeonRewards { get; set; }
        public int? InitialLevel { get; set; }
        public int? NewAdditionHelpId { get; set; }
        /// <summary>
        /// Outside the assembly, this value is visible only through MaxContinueCount, which turns
        /// null into 0.
        /// </summary>
        internal int? MaxContinueCountInternal { get; set; }
        public bool? SuppressBossDrama { get; set; }
        public SteamDungeonAchievement[]? SteamAchievements { get; set; }
        public string? Memo { get; set; }

        /// <summary>
        /// Every parameter has a default, and the factory registered in the static constructor
        /// relies on this to build an empty instance with new DungeonMaster().
        /// </summary>
        public DungeonMaster(int id = 0, int floorId = 0, int order = 0, string? dungeonName = null, string? description = null,
            int floorCount = 0, int? bossFloor = null, DungeonType dungeonType = DungeonType.Normal,
            TimeAttackInfo? timeAttackInfo = null, Checkpoint? checkpoint = null, string? unlockMessage = null,
            UnlockCondition? unlockCondition = null, DungeonUnidentifiableItemType unidentifiableItemType = DungeonUnidentifiableItemType.None,
            int weaponAndShieldCurseProbability = 0, int accessoryCurseProbability = 0, bool canBringItem = false,
            bool? canCaptureEnemy = null, bool isOneTime = false, bool? canAcquireTrophy = null, bool? isPlayEnding = null,
            int? dungeonEnteredHelpId = null, int? dungeonClearedHelpId = null, int[]? approvedCharacterIds = null,
            BonusAbilityRankLotteryTable[]? bonusAbilityRankLotteryTables = null, DungeonReward[]? dungeonRewards = null,
            int? initialLevel = null, int? newAdditionHelpId = null, int? maxContinueCountInternal = null,
            bool? suppressBossDrama = null, SteamDungeonAchievement[]? steamAchievements = null, string? memo = null)
        {
            Id = id;
            FloorId = floorId;
            Order = order;
            DungeonName = dungeonName;
            Description = description;
            FloorCount = floorCount;
            BossFloor = bossFloor;
            DungeonType = dungeonType;
            TimeAttackInfo = timeAttackInfo;
            Checkpoint = checkpoint;
            UnlockMessage = unlockMessage;
            UnlockCondition = unlockCondition;
            UnidentifiableItemType = unidentifiableItemType;
            WeaponAndShieldCurseProbability = weaponAndShieldCurseProbability;
            AccessoryCurseProbability = accessoryCurseProbability;
            CanBringItem = canBringItem;
            CanCaptureEnemy = canCaptureEnemy;
            IsOneTime = isOneTime;
            CanAcquireTrophy = canAcquireTrophy;
            IsPlayEnding = isPlayEnding;
            DungeonEnteredHelpId = dungeonEnteredHelpId;
            DungeonClearedHelpId = dungeonClearedHelpId;
            ApprovedCharacterIds = approvedCharacterIds;
            BonusAbilityRankLotteryTables = bonusAbilityRankLotteryTables;
            DungeonRewards = dungeonRewards;
            InitialLevel = initialLevel;
            NewAdditionHelpId = newAdditionHelpId;
            MaxContinueCountInternal = maxContinueCountInternal;
            SuppressBossDrama = suppressBossDrama;
            SteamAchievements = steamAchievements;
            Memo = memo;
        }

        /// <summary>
        /// Each RecordFieldInfo gives the CLR type, the column name and the index used by the
        /// accessor switches. The boolean is true for exactly the indices that GetNumber and
        /// SetNumber handle: ints, enums, bools and their nullable forms. It is false for strings,
        /// arrays and object-typed fields.
        /// </summary>
        static DungeonMaster()
        {
            TypeRepository.Register(typeof(DungeonMaster), new ComplexTypeInfo(typeof(DungeonMaster), new[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int), "floor_id", 1, true),
                new RecordFieldInfo(typeof(int), "order", 2, true),
                new RecordFieldInfo(typeof(string), "dungeon_name", 3, false),
                new RecordFieldInfo(typeof(string), "description", 4, false),
                new RecordFieldInfo(typeof(int), "floor_count", 5, true),
                new RecordFieldInfo(typeof(int?), "boss_floor", 6, true),
                new RecordFieldInfo(typeof(DungeonType), "dungeon_type", 7, true),
                new RecordFieldInfo(typeof(TimeAttackInfo), "time_attack_info", 8, false),
                new RecordFieldInfo(typeof(Checkpoint), "checkpoint", 9, false),
                new RecordFieldInfo(typeof(string), "unlock_message", 10, false),
                new RecordFieldInfo(typeof(UnlockCondition), "unlock_condition", 11, false),
                new RecordFieldInfo(typeof(DungeonUnidentifiableItemType), "unidentifiable_item_type", 12, true),
                new RecordFieldInfo(typeof(int), "weapon_and_shield_curse_probability", 13, true),
                new RecordFieldInfo(typeof(int), "accessory_curse_probability", 14, true),
                new RecordFieldInfo(typeof(bool), "can_bring_item", 15, true),
                new RecordFieldInfo(typeof(bool?), "can_capture_enemy", 16, true),
                new RecordFieldInfo(typeof(bool), "is_one_time", 17, true),
                new RecordFieldInfo(typeof(bool?), "can_acquire_trophy", 18, true),
                new RecordFieldInfo(typeof(bool?), "is_play_ending", 19, true),
                new RecordFieldInfo(typeof(int?), "dungeon_entered_help_id", 20, true),
                new RecordFieldInfo(typeof(int?), "dungeon_cleared_help_id", 21, true),
                new RecordFieldInfo(typeof(int[]), "approved_character_ids", 22, false),
                new RecordFieldInfo(typeof(BonusAbilityRankLotteryTable[]), "bonus_ability_rank_lottery_tables", 23, false),
                new RecordFieldInfo(typeof(DungeonReward[]), "dungeon_rewards", 24, false),
                new RecordFieldInfo(typeof(int?), "initial_level", 25, true),
                new RecordFieldInfo(typeof(int?), "new_addition_help_id", 26, true),
                new RecordFieldInfo(typeof(int?), "max_continue_count_internal", 27, true),
                new RecordFieldInfo(typeof(bool?), "suppress_boss_drama", 28, true),
                new RecordFieldInfo(typeof(SteamDungeonAchievement[]), "steam_achievements", 29, false),
                new RecordFieldInfo(typeof(string), "memo", 30, false),
            }, -469333303, () => new DungeonMaster(), null));
        }

        /// <summary>
        /// Returns the property at a schema index as object, with value types boxed. Any index
        /// outside 0 to 30 yields null.
        /// </summary>
        object? IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return FloorId;
                case 2: return Order;
                case 3: return DungeonName;
                case 4: return Description;
                case 5: return FloorCount;
                case 6: return BossFloor;
                case 7: return DungeonType;
                case 8: return TimeAttackInfo;
                case 9: return Checkpoint;
                case 10: return UnlockMessage;
                case 11: return UnlockCondition;
                case 12: return UnidentifiableItemType;
                case 13: return WeaponAndShieldCurseProbability;
                case 14: return AccessoryCurseProbability;
                case 15: return CanBringItem;
                case 16: return CanCaptureEnemy;
                case 17: return IsOneTime;
                case 18: return CanAcquireTrophy;
                case 19: return IsPlayEnding;
                case 20: return DungeonEnteredHelpId;
                case 21: return DungeonClearedHelpId;
                case 22: return ApprovedCharacterIds;
                case 23: return BonusAbilityRankLotteryTables;
                case 24: return DungeonRewards;
                case 25: return InitialLevel;
                case 26: return NewAdditionHelpId;
                case 27: return MaxContinueCountInternal;
                case 28: return SuppressBossDrama;
                case 29: return SteamAchievements;
                case 30: return Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Covers only the number-flagged indices. Enums go through int first, so DungeonType and
        /// UnidentifiableItemType travel as their underlying integers. Indices for strings, arrays
        /// and objects, such as 3 or 22, fall to default.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 1: return (Number)FloorId;
                case 2: return (Number)Order;
                case 5: return (Number)FloorCount;
                case 6: return (Number)BossFloor;
                case 7: return (Number)(int)DungeonType;
                case 12: return (Number)(int)UnidentifiableItemType;
                case 13: return (Number)WeaponAndShieldCurseProbability;
                case 14: return (Number)AccessoryCurseProbability;
                case 15: return (Number)CanBringItem;
                case 16: return (Number)CanCaptureEnemy;
                case 17: return (Number)IsOneTime;
                case 18: return (Number)CanAcquireTrophy;
                case 19: return (Number)IsPlayEnding;
                case 20: return (Number)DungeonEnteredHelpId;
                case 21: return (Number)DungeonClearedHelpId;
                case 25: return (Number)InitialLevel;
                case 26: return (Number)NewAdditionHelpId;
                case 27: return (Number)MaxContinueCountInternal;
                case 28: return (Number)SuppressBossDrama;
                default: return default;
            }
        }

        /// <summary>
        /// Each case casts the object back to the property's exact type. Unboxing needs the same
        /// type, so a boxed long for Id, or null for a non-nullable int, throws instead of
        /// converting. An unknown index is ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: FloorId = (int)value; break;
                case 2: Order = (int)value; break;
                case 3: DungeonName = (string)value; break;
                case 4: Description = (string)value; break;
                case 5: FloorCount = (int)value; break;
                case 6: BossFloor = (int?)value; break;
                case 7: DungeonType = (DungeonType)value; break;
                case 8: TimeAttackInfo = (TimeAttackInfo)value; break;
                case 9: Checkpoint = (Checkpoint)value; break;
                case 10: UnlockMessage = (string)value; break;
                case 11: UnlockCondition = (UnlockCondition)value; break;
                case 12: UnidentifiableItemType = (DungeonUnidentifiableItemType)value; break;
                case 13: WeaponAndShieldCurseProbability = (int)value; break;
                case 14: AccessoryCurseProbability = (int)value; break;
                case 15: CanBringItem = (bool)value; break;
                case 16: CanCaptureEnemy = (bool?)value; break;
                case 17: IsOneTime = (bool)value; break;
                case 18: CanAcquireTrophy = (bool?)value; break;
                case 19: IsPlayEnding = (bool?)value; break;
                case 20: DungeonEnteredHelpId = (int?)value; break;
                case 21: DungeonClearedHelpId = (int?)value; break;
                case 22: ApprovedCharacterIds = (int[])value; break;
                case 23: BonusAbilityRankLotteryTables = (BonusAbilityRankLotteryTable[])value; break;
                case 24: DungeonRewards = (DungeonReward[])value; break;
                case 25: InitialLevel = (int?)value; break;
                case 26: NewAdditionHelpId = (int?)value; break;
                case 27: MaxContinueCountInternal = (int?)value; break;
                case 28: SuppressBossDrama = (bool?)value; break;
                case 29: SteamAchievements = (SteamDungeonAchievement[])value; break;
                case 30: Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Mirrors GetNumber. The enum cases convert the Number to int and then to the enum, so an
        /// integer with no named member is still stored as is. Indices without a numeric form are
        /// ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: FloorId = (int)value; break;
                case 2: Order = (int)value; break;
                case 5: FloorCount = (int)value; break;
                case 6: BossFloor = (int?)value; break;
                case 7: DungeonType = (DungeonType)(int)value; break;
                case 12: UnidentifiableItemType = (DungeonUnidentifiableItemType)(int)value; break;
                case 13: WeaponAndShieldCurseProbability = (int)value; break;
                case 14: AccessoryCurseProbability = (int)value; break;
                case 15: CanBringItem = (bool)value; break;
                case 16: CanCaptureEnemy = (bool?)value; break;
                case 17: IsOneTime = (bool)value; break;
                case 18: CanAcquireTrophy = (bool?)value; break;
                case 19: IsPlayEnding = (bool?)value; break;
                case 20: DungeonEnteredHelpId = (int?)value; break;
                case 21: DungeonClearedHelpId = (int?)value; break;
                case 25: InitialLevel = (int?)value; break;
                case 26: NewAdditionHelpId = (int?)value; break;
                case 27: MaxContinueCountInternal = (int?)value; break;
                case 28: SuppressBossDrama = (bool?)value; break;
            }
        }

        /// <summary>
        /// The identity is computed from the integer Id alone.
        /// </summary>
        Identity IIdentifiable.Id => IdentityExtensions.ToIdentity(Id);

        /// <summary>
        /// Private alias for _masters, read by the lookup properties below.
        /// </summary>
        private MasterRepository MasterRepository => _masters;

        /// <summary>
        /// Stores the repository and passes it to TimeAttackInfo, UnlockCondition and each
        /// DungeonRewards entry when they are present. Checkpoint, the lottery tables and
        /// SteamAchievements are not passed it here.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (TimeAttackInfo != null) DependentExtensions.SetRepository<MasterRepository>(TimeAttackInfo, repository);
            if (UnlockCondition != null) DependentExtensions.SetRepository<MasterRepository>(UnlockCondition, repository);
            if (DungeonRewards != null) DependentExtensions.SetRepository<DungeonReward, MasterRepository>(DungeonRewards, repository);
        }

        /// <summary>
        /// Resolved through the repository by FloorId on every read, so SetRepository must have run
        /// first.
        /// </summary>
        public FloorMaster FloorMaster => MasterRepository.GetFloor(FloorId);

        /// <summary>
        /// Null when no help id is set; otherwise the repository is asked on every read.
        /// </summary>
        public HelpMaster? DungeonEnteredHelpMaster =>
            !DungeonEnteredHelpId.HasValue ? null : MasterRepository.GetHelp(DungeonEnteredHelpId);

        /// <summary>
        /// Same pattern as DungeonEnteredHelpMaster, keyed by DungeonClearedHelpId.
        /// </summary>
        public HelpMaster? DungeonClearedHelpMaster =>
            !DungeonClearedHelpId.HasValue ? null : MasterRepository.GetHelp(DungeonClearedHelpId);

        /// <summary>
        /// The Select is deferred, so each enumeration looks up every approved id again. A null id
        /// array gives null rather than an empty sequence.
        /// </summary>
        public IEnumerable<CharacterMaster>? CharacterMasters =>
            ApprovedCharacterIds?.Select(x => MasterRepository.GetCharacter(x));

        /// <summary>
        /// Same pattern as the other help lookups, keyed by NewAdditionHelpId.
        /// </summary>
        public HelpMaster? NewAdditionHelpMaster =>
            !NewAdditionHelpId.HasValue ? null : MasterRepository.GetHelp(NewAdditionHelpId);
    }
}
