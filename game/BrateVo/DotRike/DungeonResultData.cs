/*
 * Holds the outcome of one dungeon run as a record whose fields are read and written by index. The
 * static constructor registers each field's name, type and index with TypeRepository. The
 * IRecordAccessor and IRecordNumberAccessor members reach the same properties through those
 * indices, either boxed or as Number. The field table, Get, Set, GetNumber and SetNumber must use
 * the same index for each field. After a record is built, SetRepository attaches the master data
 * that IsTutorial reads, and passes it on to the nested player, achievement and replay objects.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using BrateVo.Drama;
using BrateVo.Drama.PrimitiveTypes;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class DungeonResultData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Master data, null until SetRepository runs; IsTutorial dereferences it, so reading
        /// IsTutorial before then throws NullReferenceException.
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// Converts DungeonId to an Identity and looks it up in the Dungeon master table on every
        /// read, so a changed DungeonId is reflected at once.
        /// </summary>
        public bool IsTutorial => _masters.Dungeon.GetItem(DungeonId.ToIdentity()).IsTutorial;

        public int Version { get; set; }
        public DungeonResultType ResultType { get; set; }
        public int DungeonId { get; set; }
        public int DungeonTurnCount { get; set; }
        public int FloorTurnCount { get; set; }
        public int FloorNumber { get; set; }
        public int ElapsedTime { get; set; }
        public int[] LapRecordsSeconds { get; set; }
        public bool IsStartFromCheckpoint { get; set; }
        public string ResultOutlineMessage { get; set; }
        public int PlayerCharacterMasterId { get; set; }
        public PlayerInterruptionData PlayerInterruptionData { get; set; }
        public GalleryAchievement[] GalleryAchievements { get; set; }
        public int InitialItemIdCounter { get; set; }
        public DungeonReplayData DungeonReplayData { get; set; }

        /// <summary>
        /// Every parameter is optional, so the registered factory's new DungeonResultData() yields
        /// ResultType GameClear, zero counters and null reference fields until they are assigned.
        /// </summary>
        public DungeonResultData(int version = 0, DungeonResultType resultType = DungeonResultType.GameClear, int dungeonId = 0, int dungeonTurnCount = 0, int floorTurnCount = 0, int floorNumber = 0, int elapsedTime = 0, int[] lapRecordsSeconds = null, bool isStartFromCheckpoint = false, string resultOutlineMessage = null, int playerCharacterMasterId = 0, PlayerInterruptionData playerInterruptionData = null, GalleryAchievement[] galleryAchievements = null, int initialItemIdCounter = 0, DungeonReplayData dungeonReplayData = null)
        {
            Version = version;
            ResultType = resultType;
            DungeonId = dungeonId;
            DungeonTurnCount = dungeonTurnCount;
            FloorTurnCount = floorTurnCount;
            FloorNumber = floorNumber;
            ElapsedTime = elapsedTime;
            LapRecordsSeconds = lapRecordsSeconds;
            IsStartFromCheckpoint = isStartFromCheckpoint;
            ResultOutlineMessage = resultOutlineMessage;
            PlayerCharacterMasterId = playerCharacterMasterId;
            PlayerInterruptionData = playerInterruptionData;
            GalleryAchievements = galleryAchievements;
            InitialItemIdCounter = initialItemIdCounter;
            DungeonReplayData = dungeonReplayData;
        }

        /// <summary>
        /// Each RecordFieldInfo pairs a property with its serialized name and index. The boolean is
        /// true exactly for the int, bool and enum fields and false for the array, string and
        /// object fields, which matches the index set GetNumber and SetNumber handle. The factory
        /// lambda lets the registry create empty instances.
        /// </summary>
        static DungeonResultData()
        {
            var fields = new[]
            {
                new RecordFieldInfo(typeof(int), "version", 0, true),
                new RecordFieldInfo(typeof(DungeonResultType), "result_type", 1, true),
                new RecordFieldInfo(typeof(int), "dungeon_id", 2, true),
                new RecordFieldInfo(typeof(int), "dungeon_turn_count", 3, true),
                new RecordFieldInfo(typeof(int), "floor_turn_count", 4, true),
                new RecordFieldInfo(typeof(int), "floor_number", 5, true),
                new RecordFieldInfo(typeof(int), "elapsed_time", 6, true),
                new RecordFieldInfo(typeof(int[]), "lap_records_seconds", 7, false),
                new RecordFieldInfo(typeof(bool), "is_start_from_checkpoint", 8, true),
                new RecordFieldInfo(typeof(string), "result_outline_message", 9, false),
                new RecordFieldInfo(typeof(int), "player_character_master_id", 10, true),
                new RecordFieldInfo(typeof(PlayerInterruptionData), "player_interruption_data", 11, false),
                new RecordFieldInfo(typeof(GalleryAchievement[]), "gallery_achievements", 12, false),
                new RecordFieldInfo(typeof(int), "initial_item_id_counter", 13, true),
                new RecordFieldInfo(typeof(DungeonReplayData), "dungeon_replay_data", 14, false),
            };
            TypeRepository.Register(typeof(DungeonResultData), new ComplexTypeInfo(typeof(DungeonResultData), fields, 986228939, () => new DungeonResultData(), null));
        }

        /// <summary>
        /// Returns the property at the given index, boxing value types; an index outside 0 to 14
        /// returns null, which looks the same as a null reference field such as
        /// ResultOutlineMessage.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Version;
                case 1: return ResultType;
                case 2: return DungeonId;
                case 3: return DungeonTurnCount;
                case 4: return FloorTurnCount;
                case 5: return FloorNumber;
                case 6: return ElapsedTime;
                case 7: return LapRecordsSeconds;
                case 8: return IsStartFromCheckpoint;
                case 9: return ResultOutlineMessage;
                case 10: return PlayerCharacterMasterId;
                case 11: return PlayerInterruptionData;
                case 12: return GalleryAchievements;
                case 13: return InitialItemIdCounter;
                case 14: return DungeonReplayData;
                default: return null;
            }
        }

        /// <summary>
        /// The enum goes through its int value and the bool through Number's own conversion;
        /// indices 7, 9, 11, 12 and 14 (arrays, string, objects) and unknown indices give
        /// default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Version;
                case 1: return (Number)(int)ResultType;
                case 2: return (Number)DungeonId;
                case 3: return (Number)DungeonTurnCount;
                case 4: return (Number)FloorTurnCount;
                case 5: return (Number)FloorNumber;
                case 6: return (Number)ElapsedTime;
                case 8: return (Number)IsStartFromCheckpoint;
                case 10: return (Number)PlayerCharacterMasterId;
                case 13: return (Number)InitialItemIdCounter;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Unboxes the value to the property type: a boxed long for an int field throws
        /// InvalidCastException, and null for an int field throws NullReferenceException. Unknown
        /// indices are ignored without error.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Version = (int)value; break;
                case 1: ResultType = (DungeonResultType)value; break;
                case 2: DungeonId = (int)value; break;
                case 3: DungeonTurnCount = (int)value; break;
                case 4: FloorTurnCount = (int)value; break;
                case 5: FloorNumber = (int)value; break;
                case 6: ElapsedTime = (int)value; break;
                case 7: LapRecordsSeconds = (int[])value; break;
                case 8: IsStartFromCheckpoint = (bool)value; break;
                case 9: ResultOutlineMessage = (string)value; break;
                case 10: PlayerCharacterMasterId = (int)value; break;
                case 11: PlayerInterruptionData = (PlayerInterruptionData)value; break;
                case 12: GalleryAchievements = (GalleryAchievement[])value; break;
                case 13: InitialItemIdCounter = (int)value; break;
                case 14: DungeonReplayData = (DungeonReplayData)value; break;
            }
        }

        /// <summary>
        /// Covers the same ten indices as GetNumber; ResultType is rebuilt from the int with no
        /// range check, so a number outside the enum's members is stored as is.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Version = (int)value; break;
                case 1: ResultType = (DungeonResultType)(int)value; break;
                case 2: DungeonId = (int)value; break;
                case 3: DungeonTurnCount = (int)value; break;
                case 4: FloorTurnCount = (int)value; break;
                case 5: FloorNumber = (int)value; break;
                case 6: ElapsedTime = (int)value; break;
                case 8: IsStartFromCheckpoint = (bool)value; break;
                case 10: PlayerCharacterMasterId = (int)value; break;
                case 13: InitialItemIdCounter = (int)value; break;
            }
        }

        private MasterRepository MasterRepository => _masters;

        /// <summary>
        /// Null children are skipped, so a child assigned after this call lacks the repository
        /// until SetRepository is called again.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (PlayerInterruptionData != null)
            {
                DependentExtensions.SetRepository<MasterRepository>(PlayerInterruptionData, repository);
            }
            if (GalleryAchievements != null)
            {
                DependentExtensions.SetRepository<GalleryAchievement, MasterRepository>(GalleryAchievements, repository);
            }
            if (DungeonReplayData != null)
            {
                DependentExtensions.SetRepository<MasterRepository>(DungeonReplayData, repository);
            }
        }
    }
}
