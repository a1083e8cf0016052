/*
 * Stores the outcome and stats of one dungeon run as a record whose 25 properties the static
 * constructor registers under indices 0 to 24, and the IRecordAccessor and IRecordNumberAccessor
 * members read and write those same properties by index, boxed or as a Number. The protection flag
 * is kept nullable, exposed as a plain bool, and announced through an observable when set through
 * IsProtected. A MasterRepository passed to SetRepository is forwarded to the reward items and
 * backs the dungeon, character and headgear lookups, which need it set first.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Adventure result
    /// </summary>
    public class AdventureResult : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Rank is a public field with no registered index, so none of the by-index accessors read
        /// or write it.
        /// </summary>
        public int Rank;

        /// <summary>
        /// Null until SetRepository runs; the master lookups at the end of the class all go through
        /// it.
        /// </summary>
        protected MasterRepository _masters;

#pragma warning disable
        /// <summary>
        /// Index 0; null means the flag was never set, which IsProtected reports as false.
        /// </summary>
        internal bool? IsProtectedInternal { get; set; }

        public int DungeonMasterId { get; set; }

        public int CharacterMasterId { get; set; }

        public DungeonResultType ResultType { get; set; }

        public string ResultContent { get; set; }

        public int Level { get; set; }

        public int Exp { get; set; }

        public int MaxHp { get; set; }

        public int Power { get; set; }

        public int MaxPower { get; set; }

        public int Gold { get; set; }

        public RewardItem Weapon { get; set; }

        public RewardItem Shield { get; set; }

        public RewardItem Accessory { get; set; }

        public int ElapsedTurns { get; set; }
        
        public int ElapsedSeconds { get; set; }

        public int CompletedFloorNumber { get; set; }

        /// <summary>
        /// Index 17; a reference-typed array that may be null and has no numeric form, so GetNumber
        /// and SetNumber have no case for it.
        /// </summary>
        public int[] LapRecordsSeconds { get; set; }

        public int Score { get; set; }

        public bool IsSkinDiving { get; set; }

        public bool IsStartFromCheckpoint { get; set; }

        /// <summary>
        /// ReplayDataFileNamePrefix converts this to UTC before formatting it as yyyyMMddHHmmss, so
        /// the same instant stored with different offsets gives the same prefix.
        /// </summary>
        public DateTimeOffset Date { get; set; }
        /// <summary>
        /// Index 22; unlike the other IDs this is nullable, and null means no headgear.
        /// </summary>
        public int? HeadgearId { get; set; }

        public SealType Sealed { get; set; }

        public int AppInternalVersion { get; set; }
#pragma warning restore

        /// <summary>Whether or not protected from purge</summary>
        public bool IsProtected
        {
            // GetValueOrDefault turns a null stored flag into false.
            get { return IsProtectedInternal.GetValueOrDefault(); }
            set
            {
                // The value is stored before the notification, so a subscriber that reads
                // IsProtected inside its callback sees the new value; every assignment emits, even
                // when the value is unchanged.
                IsProtectedInternal = value;
                // Only this setter pushes to the subject; the constructor, Set and SetNumber write
                // IsProtectedInternal directly and emit nothing, so a new subscriber gets the
                // subject's initial false until IsProtected is first assigned.
                _protectedChanged.OnNext(value);
            }
        }

        // Protection change notification
        private BehaviorSubject<bool> _protectedChanged = new BehaviorSubject<bool>(false);

        /// <summary>Notification of changes to the protection from purge</summary>
        public IObservable<bool> ProtectedChanged => _protectedChanged;

        /// <summary>Replay data file name prefix</summary>
        public string ReplayDataFileNamePrefix => Date.UtcDateTime.ToString("yyyyMMddHHmmss");

        #region Constructor

        /// <summary>Constructor for MessagePack</summary>
        public AdventureResult(
            bool? isProtectedInternal = default,
            int dungeonMasterId = default,
            int characterMasterId = default,
            DungeonResultType resultType = DungeonResultType.GameClear,
            string resultContent = default,
            int level = default,
            int exp = default,
            int maxHp = default,
            int power = default,
            int maxPower = default,
            int gold = default,
            RewardItem weapon = default,
            RewardItem shield = default,
            RewardItem accessory = default,
            int elapsedTurns = default,
            int elapsedSeconds = default,
            int completedFloorNumber = default,
            int[] lapRecordsSeconds = default,
            int score = default,
            bool isSkinDiving = default,
            bool isStartFromCheckpoint = default,
            DateTimeOffset date = default,
            int? headgearId = default,
            SealType @sealed = SealType.None,
            int appInternalVersion = default)
        {
            // Every parameter is optional so the registered factory can call this with no
            // arguments; ResultType then falls back to GameClear, Sealed to SealType.None, and
            // every other member to its type default, with reference members left null.
            IsProtectedInternal = isProtectedInternal;
            DungeonMasterId = dungeonMasterId;
            CharacterMasterId = characterMasterId;
            ResultType = resultType;
            ResultContent = resultContent;
            Level = level;
            Exp = exp;
            MaxHp = maxHp;
            Power = power;
            MaxPower = maxPower;
            Gold = gold;
            Weapon = weapon;
            Shield = shield;
            Accessory = accessory;
            ElapsedTurns = elapsedTurns;
            ElapsedSeconds = elapsedSeconds;
            CompletedFloorNumber = completedFloorNumber;
            LapRecordsSeconds = lapRecordsSeconds;
            Score = score;
            IsSkinDiving = isSkinDiving;
            IsStartFromCheckpoint = isStartFromCheckpoint;
            Date = date;
            HeadgearId = headgearId;
            Sealed = @sealed;
            AppInternalVersion = appInternalVersion;
        }

        /// <summary>
        /// Runs once, before the type is first used, and registers the field table with
        /// TypeRepository; each index here must match the case labels in Get, Set, GetNumber and
        /// SetNumber, so a new property needs an entry here and a case in Get and Set, plus
        /// GetNumber and SetNumber when it is value-typed. The factory builds an instance with all
        /// constructor defaults.
        /// </summary>
        static AdventureResult()
        {
            // Names are snake_case forms of the property names and indices follow declaration
            // order; the last argument is true for the value-typed entries, nullable ones
            // included, and false for the string, RewardItem and array entries.
            TypeRepository.Register(typeof(AdventureResult), new ComplexTypeInfo(typeof(AdventureResult), new[] {
                new RecordFieldInfo(typeof(bool?), "is_protected_internal", 0, true),
                new RecordFieldInfo(typeof(int), "dungeon_master_id", 1, true),
                new RecordFieldInfo(typeof(int), "character_master_id", 2, true),
                new RecordFieldInfo(typeof(DungeonResultType), "result_type", 3, true),
                new RecordFieldInfo(typeof(string), "result_content", 4, false),
                new RecordFieldInfo(typeof(int), "level", 5, true),
                new RecordFieldInfo(typeof(int), "exp", 6, true),
                new RecordFieldInfo(typeof(int), "max_hp", 7, true),
                new RecordFieldInfo(typeof(int), "power", 8, true),
                new RecordFieldInfo(typeof(int), "max_power", 9, true),
                new RecordFieldInfo(typeof(int), "gold", 10, true),
                new RecordFieldInfo(typeof(RewardItem), "weapon", 11, false),
                new RecordFieldInfo(typeof(RewardItem), "shield", 12, false),
                new RecordFieldInfo(typeof(RewardItem), "accessory", 13, false),
                new RecordFieldInfo(typeof(int), "elapsed_turns", 14, true),
                new RecordFieldInfo(typeof(int), "elapsed_seconds", 15, true),
                new RecordFieldInfo(typeof(int), "completed_floor_number", 16, true),
                new RecordFieldInfo(typeof(int[]), "lap_records_seconds", 17, false),
                new RecordFieldInfo(typeof(int), "score", 18, true),
                new RecordFieldInfo(typeof(bool), "is_skin_diving", 19, true),
                new RecordFieldInfo(typeof(bool), "is_start_from_checkpoint", 20, true),
                new RecordFieldInfo(typeof(DateTimeOffset), "date", 21, true),
                new RecordFieldInfo(typeof(int?), "headgear_id", 22, true),
                new RecordFieldInfo(typeof(SealType), "sealed", 23, true),
                new RecordFieldInfo(typeof(int), "app_internal_version", 24, true),
            }, -757391068, () => new AdventureResult(), null));
        }

        #endregion

        #region IRecordAccessor implementation

        /// <summary>
        /// Returns the property for the index boxed as object; an empty nullable property boxes to
        /// null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0x0: return IsProtectedInternal;
                case 0x1: return DungeonMasterId;
                case 0x2: return CharacterMasterId;
                case 0x3: return ResultType;
                case 0x4: return ResultContent;
                case 0x5: return Level;
                case 0x6: return Exp;
                case 0x7: return MaxHp;
                case 0x8: return Power;
                case 0x9: return MaxPower;
                case 0xa: return Gold;
                case 0xb: return Weapon;
                case 0xc: return Shield;
                case 0xd: return Accessory;
                case 0xe: return ElapsedTurns;
                case 0xf: return ElapsedSeconds;
                case 0x10: return CompletedFloorNumber;
                case 0x11: return LapRecordsSeconds;
                case 0x12: return Score;
                case 0x13: return IsSkinDiving;
                case 0x14: return IsStartFromCheckpoint;
                case 0x15: return Date;
                case 0x16: return HeadgearId;
                case 0x17: return Sealed;
                case 0x18: return AppInternalVersion;
            }
            // An index outside 0 to 24 yields null instead of throwing.
            return default;
        }

        /// <summary>
        /// Covers only the value-typed indices; 4, 11, 12, 13 and 17 (the string, the three
        /// RewardItem slots and the lap array) fall through to the default Number, as does any
        /// unknown index.
        /// </summary>
        GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0x0: return (GeneratedCommon.Serialization.Number)IsProtectedInternal;
                case 0x1: return (GeneratedCommon.Serialization.Number)DungeonMasterId;
                case 0x2: return (GeneratedCommon.Serialization.Number)CharacterMasterId;
                // Enums are converted through their int value, and SetNumber reverses this with an
                // int cast followed by the enum cast.
                case 0x3: return (GeneratedCommon.Serialization.Number)(int)ResultType;
                case 0x5: return (GeneratedCommon.Serialization.Number)Level;
                case 0x6: return (GeneratedCommon.Serialization.Number)Exp;
                case 0x7: return (GeneratedCommon.Serialization.Number)MaxHp;
                case 0x8: return (GeneratedCommon.Serialization.Number)Power;
                case 0x9: return (GeneratedCommon.Serialization.Number)MaxPower;
                case 0xa: return (GeneratedCommon.Serialization.Number)Gold;
                case 0xe: return (GeneratedCommon.Serialization.Number)ElapsedTurns;
                case 0xf: return (GeneratedCommon.Serialization.Number)ElapsedSeconds;
                case 0x10: return (GeneratedCommon.Serialization.Number)CompletedFloorNumber;
                case 0x12: return (GeneratedCommon.Serialization.Number)Score;
                case 0x13: return (GeneratedCommon.Serialization.Number)IsSkinDiving;
                case 0x14: return (GeneratedCommon.Serialization.Number)IsStartFromCheckpoint;
                case 0x15: return (GeneratedCommon.Serialization.Number)Date;
                case 0x16: return (GeneratedCommon.Serialization.Number)HeadgearId;
                case 0x17: return (GeneratedCommon.Serialization.Number)(int)Sealed;
                case 0x18: return (GeneratedCommon.Serialization.Number)AppInternalVersion;
            }
            return default;
        }

        /// <summary>
        /// Each case casts value to the property's type, so a null for a non-nullable value
        /// property or a boxed value of an unrelated type throws; an unknown index is silently
        /// ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0x0:
                    // Writes the backing flag directly, so unlike the IsProtected setter this
                    // raises no ProtectedChanged notification.
                    IsProtectedInternal = (bool?)value;
                    break;
                case 0x1:
                    DungeonMasterId = (int)value;
                    break;
                case 0x2:
                    CharacterMasterId = (int)value;
                    break;
                case 0x3:
                    ResultType = (DungeonResultType)value;
                    break;
                case 0x4:
                    ResultContent = (string)value;
                    break;
                case 0x5:
                    Level = (int)value;
                    break;
                case 0x6:
                    Exp = (int)value;
                    break;
                case 0x7:
                    MaxHp = (int)value;
                    break;
                case 0x8:
                    Power = (int)value;
                    break;
                case 0x9:
                    MaxPower = (int)value;
                    break;
                case 0xa:
                    Gold = (int)value;
                    break;
                case 0xb:
                    Weapon = (RewardItem)value;
                    break;
                case 0xc:
                    Shield = (RewardItem)value;
                    break;
                case 0xd:
                    Accessory = (RewardItem)value;
                    break;
                case 0xe:
                    ElapsedTurns = (int)value;
                    break;
                case 0xf:
                    ElapsedSeconds = (int)value;
                    break;
                case 0x10:
                    CompletedFloorNumber = (int)value;
                    break;
                case 0x11:
                    // Stores the array reference as given, so later changes to the caller's array
                    // show through LapRecordsSeconds.
                    LapRecordsSeconds = (int[])value;
                    break;
                case 0x12:
                    Score = (int)value;
                    break;
                case 0x13:
                    IsSkinDiving = (bool)value;
                    break;
                case 0x14:
                    IsStartFromCheckpoint = (bool)value;
                    break;
                case 0x15:
                    Date = (DateTimeOffset)value;
                    break;
                case 0x16:
                    HeadgearId = (int?)value;
                    break;
                case 0x17:
                    Sealed = (SealType)value;
                    break;
                case 0x18:
                    AppInternalVersion = (int)value;
                    break;
            }
        }

        /// <summary>
        /// Mirrors GetNumber: the same five reference-typed indices have no case and, like unknown
        /// indices, leave the record unchanged.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0x0:
                    IsProtectedInternal = (bool?)value;
                    break;
                case 0x1:
                    DungeonMasterId = (int)value;
                    break;
                case 0x2:
                    CharacterMasterId = (int)value;
                    break;
                case 0x3:
                    // The Number is cast to int and then to the enum, the reverse of the
                    // conversion in GetNumber.
                    ResultType = (DungeonResultType)(int)value;
                    break;
                case 0x5:
                    Level = (int)value;
                    break;
                case 0x6:
                    Exp = (int)value;
                    break;
                case 0x7:
                    MaxHp = (int)value;
                    break;
                case 0x8:
                    Power = (int)value;
                    break;
                case 0x9:
                    MaxPower = (int)value;
                    break;
                case 0xa:
                    Gold = (int)value;
                    break;
                case 0xe:
                    ElapsedTurns = (int)value;
                    break;
                case 0xf:
                    ElapsedSeconds = (int)value;
                    break;
                case 0x10:
                    CompletedFloorNumber = (int)value;
                    break;
                case 0x12:
                    Score = (int)value;
                    break;
                case 0x13:
                    IsSkinDiving = (bool)value;
                    break;
                case 0x14:
                    IsStartFromCheckpoint = (bool)value;
                    break;
                case 0x15:
                    Date = (DateTimeOffset)value;
                    break;
                case 0x16:
                    HeadgearId = (int?)value;
                    break;
                case 0x17:
                    Sealed = (SealType)(int)value;
                    break;
                case 0x18:
                    AppInternalVersion = (int)value;
                    break;
            }
        }
        #endregion

        #region IDependent implementation

        private MasterRepository MasterRepository => _masters;

        /// <summary>
        /// Stores the repository and passes it to each reward slot that is non-null at this moment;
        /// a RewardItem assigned afterwards does not receive it unless this is called again.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (Weapon != null) Weapon.SetRepository(repository);
            if (Shield != null) Shield.SetRepository(repository);
            if (Accessory != null) Accessory.SetRepository(repository);
        }
        #endregion

        /// <summary>
        /// Each read looks the row up again by the stored ID with no caching, so changing
        /// DungeonMasterId or CharacterMasterId changes what these return.
        /// </summary>
        public DungeonMaster DungeonMaster => MasterRepository.GetDungeon(DungeonMasterId);
        public CharacterMaster CharacterMaster => MasterRepository.GetCharacter(CharacterMasterId);
        /// <summary>
        /// HeadgearId is checked for null first, so a run without headgear gives null and the
        /// repository is not queried.
        /// </summary>
        public ItemMaster HeadgearItemMaster => HeadgearId ==null? null : MasterRepository.GetItem(HeadgearId);
    }
}
