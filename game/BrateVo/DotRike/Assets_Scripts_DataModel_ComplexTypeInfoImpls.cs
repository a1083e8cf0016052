/*
 * Declares four record types whose fields are read and written by numeric index. Each class
 * registers, in its static constructor, a ComplexTypeInfo that lists each field's type, snake_case
 * name, index and a numeric flag, along with a factory that builds an empty instance.
 * IRecordAccessor then gets and sets any field by that index as an object. IRecordNumberAccessor
 * handles only the flagged numeric fields as Number values, converting enums through int. Three of
 * the classes take a MasterRepository through IDependent: DropCrystal uses it to resolve its item,
 * and DungeonInterruptionData passes it on to nested item, player and enemy data. The repository
 * must be set before DropCrystal.ItemMaster is read, and it reaches nested data only if that data
 * is already present when it is set.
 */
using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Dependency;
using System.Collections.Generic;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Record for one line of drama text. Every property is optional, and the constructor lets
    /// callers set any subset, leaving the rest null.
    /// </summary>
    public class DramaMessage : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// The two strings are not numeric, so they are reached only through Get and Set, never
        /// through the number accessors.
        /// </summary>
        public string VoiceName { get; set; }
        public FontSizeType? FontSize { get; set; }
        public double? WaitDuration { get; set; }
        public DramaMessageAnchor? DramaMessageAnchor { get; set; }
        public string Message { get; set; }
        public DramaMessage(string voiceName = null, FontSizeType? fontSize = null, double? waitDuration = null, DramaMessageAnchor? dramaMessageAnchor = null, string message = null)
        {
            this.VoiceName = voiceName;
            this.FontSize = fontSize;
            this.WaitDuration = waitDuration;
            this.DramaMessageAnchor = dramaMessageAnchor;
            this.Message = message;
        }

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used, so
        /// TypeRepository knows this type only after the class has been touched. Each
        /// RecordFieldInfo index must equal the case number used for the same property in Get, Set,
        /// GetNumber and SetNumber. The boolean is true exactly for the fields that the number
        /// accessors handle.
        /// </summary>
        static DramaMessage()
        {
            // The factory lambda builds an instance with every property at its default, which is
            // null for all five fields here.
            TypeRepository.Register(typeof(DramaMessage),
                new ComplexTypeInfo(
                    typeof(DramaMessage),
                    new [] {
                        new RecordFieldInfo(typeof(string), "voice_name", 0, false),
                        new RecordFieldInfo(typeof(FontSizeType?), "font_size", 1, true),
                        new RecordFieldInfo(typeof(double?), "wait_duration", 2, true),
                        new RecordFieldInfo(typeof(DramaMessageAnchor?), "drama_message_anchor", 3, true),
                        new RecordFieldInfo(typeof(string), "message", 4, false),
                    },
                    -1153871010,
                    () => new DramaMessage(
                    ),
                    null));
        }
        
        /// <summary>
        /// Returns the property at the registered index, boxed. A null nullable comes back as a
        /// null reference, and a set one comes back as its boxed underlying value. Any index
        /// outside 0–4 returns null instead of throwing.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.VoiceName;
                case 1: return this.FontSize;
                case 2: return this.WaitDuration;
                case 3: return this.DramaMessageAnchor;
                case 4: return this.Message;
                default: return null;
            }
        }
        
        /// <summary>
        /// Serves only the numeric fields 1–3. Each enum is passed as its int value, so a FontSize
        /// member whose value is 2 yields 2, and a null property yields a null int? before
        /// conversion to Number. Indexes 0, 4 and unknown ones return default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 1: return (int?)this.FontSize;
                case 2: return this.WaitDuration;
                case 3: return (int?)this.DramaMessageAnchor;
                default: return default;
            }
        }
        
        /// <summary>
        /// Casts value to the property's type. A null value clears any of these properties, while a
        /// value of another type throws InvalidCastException. Unknown indexes are ignored silently.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.VoiceName = (string)value;
                    break;
                case 1:
                    this.FontSize = (FontSizeType?)value;
                    break;
                case 2:
                    this.WaitDuration = (double?)value;
                    break;
                case 3:
                    this.DramaMessageAnchor = (DramaMessageAnchor?)value;
                    break;
                case 4:
                    this.Message = (string)value;
                    break;
            }
        }
        
        /// <summary>
        /// Converts the Number to int? first and maps a missing value to null; otherwise it casts
        /// the int to the enum. The cast does not check that the int names a defined member, so an
        /// int such as 99 is stored as is. The string indexes 0 and 4 are ignored here, like
        /// unknown ones.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 1:
                    // Example: a Number holding 3 gives tempf1 = 3 and FontSize = (FontSizeType)3,
                    // while a Number with no value gives tempf1 null and FontSize null.
                    var tempf1 = (int?)value;
                    FontSizeType? ff1;
                    if (!tempf1.HasValue) {
                        FontSizeType? _ff1;
                        _ff1 = null;
                        ff1 = _ff1;
                    } else ff1 = (FontSizeType?)tempf1.GetValueOrDefault();
                    this.FontSize = ff1;
                    break;
                case 2:
                    // WaitDuration takes the Number directly as double?, with no enum step in
                    // between.
                    this.WaitDuration = (double?)value;
                    break;
                case 3:
                    var tempf2 = (int?)value;
                    DramaMessageAnchor? ff2;
                    if (!tempf2.HasValue) {
                        DramaMessageAnchor? _ff2;
                        _ff2 = null;
                        ff2 = _ff2;
                    } else ff2 = (DramaMessageAnchor?)tempf2.GetValueOrDefault();
                    this.DramaMessageAnchor = ff2;
                    break;
            }
        }
        

    }
    
    /// <summary>
    /// Record for one speaker's talk: a portrait alignment, a name and an ordered message array. It
    /// accepts a MasterRepository through IDependent but does not pass it on to its messages,
    /// because DramaMessage does not take one.
    /// </summary>
    public class DramaTalk : IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
    {
        /// <summary>
        /// Assigned only by SetRepository, so it stays null until that call.
        /// </summary>
        protected MasterRepository _masters;
        public GeneratedCommon.Drama.PortraitAlignment? Alignment { get; set; }
        public string Name { get; set; }
        public DramaMessage[] Messages { get; set; }
        public DramaTalk(GeneratedCommon.Drama.PortraitAlignment? alignment = null, string name = null, DramaMessage[] messages = null)
        {
            this.Alignment = alignment;
            this.Name = name;
            this.Messages = messages;
        }

        /// <summary>
        /// Uses the same registration pattern as DramaMessage. Only alignment is numeric, so it
        /// alone carries true.
        /// </summary>
        static DramaTalk()
        {
            TypeRepository.Register(typeof(DramaTalk),
                new ComplexTypeInfo(
                    typeof(DramaTalk),
                    new [] {
                        new RecordFieldInfo(typeof(GeneratedCommon.Drama.PortraitAlignment?), "alignment", 0, true),
                        new RecordFieldInfo(typeof(string), "name", 1, false),
                        new RecordFieldInfo(typeof(DramaMessage[]), "messages", 2, false),
                    },
                    208443754,
                    () => new DramaTalk(
                    ),
                    null));
        }
                
        /// <summary>
        /// Messages is returned as the stored array reference, so changes to its elements affect
        /// this record.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Alignment;
                case 1: return this.Name;
                case 2: return this.Messages;
                default: return null;
            }
        }
        
        /// <summary>
        /// Alignment is the only numeric field. It is passed as its int value, or as null when it
        /// is unset; every other index returns default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (int?)this.Alignment;
                default: return default;
            }
        }
        
        /// <summary>
        /// A null value clears any of the three properties, and a wrong type throws
        /// InvalidCastException. The array is stored by reference, not copied.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Alignment = (GeneratedCommon.Drama.PortraitAlignment?)value;
                    break;
                case 1:
                    this.Name = (string)value;
                    break;
                case 2:
                    this.Messages = (DramaMessage[])value;
                    break;
            }
        }
        
        /// <summary>
        /// Uses the same int?-to-enum mapping as DramaMessage.SetNumber: a missing value gives
        /// null, and any other int is cast without a range check. Indexes 1 and 2 are not numeric
        /// and are ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0:
                    var tempf1 = (int?)value;
                    GeneratedCommon.Drama.PortraitAlignment? ff1;
                    if (!tempf1.HasValue) {
                        GeneratedCommon.Drama.PortraitAlignment? _ff1;
                        _ff1 = null;
                        ff1 = _ff1;
                    } else ff1 = (GeneratedCommon.Drama.PortraitAlignment?)tempf1.GetValueOrDefault();
                    this.Alignment = ff1;
                    break;
            }
        }
        
        private MasterRepository MasterRepository { get { return _masters; } }

        /// <summary>
        /// Stores the repository only; the Messages array is not visited.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }
        

    }
    
    /// <summary>
    /// Record for a crystal drop entry: a probability value and an item master id, which ItemMaster
    /// resolves through the injected MasterRepository.
    /// </summary>
    public class DropCrystal : IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
    {
        protected MasterRepository _masters;
        public int Probability { get; set; }
        public int ItemMasterId { get; set; }
        public DropCrystal(int probability = 0, int itemMasterId = 0)
        {
            this.Probability = probability;
            this.ItemMasterId = itemMasterId;
        }

        /// <summary>
        /// Both fields are plain ints and both are numeric, so each carries true. The factory
        /// yields Probability 0 and ItemMasterId 0.
        /// </summary>
        static DropCrystal()
        {
            TypeRepository.Register(typeof(DropCrystal),
                new ComplexTypeInfo(
                    typeof(DropCrystal),
                    new [] {
                        new RecordFieldInfo(typeof(int), "probability", 0, true),
                        new RecordFieldInfo(typeof(int), "item_master_id", 1, true),
                    },
                    -1580897176,
                    () => new DropCrystal(
                    ),
                    null));
        }
                
        /// <summary>
        /// Returns the int boxed. Unknown indexes fall out of the switch and reach the null return.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Probability;
                case 1: return this.ItemMasterId;
            }
            return null;
        }
        
        /// <summary>
        /// Both ints convert straight to Number, and unknown indexes give default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Probability;
                case 1: return this.ItemMasterId;
            }
            return default;
        }
        
        /// <summary>
        /// Unboxes to int. A null value throws NullReferenceException, and a boxed value of another
        /// type, such as a long, throws InvalidCastException, because unboxing requires the exact
        /// type.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Probability = (int)value;
                    break;
                case 1:
                    this.ItemMasterId = (int)value;
                    break;
            }
        }
        
        /// <summary>
        /// Both fields take the Number through its explicit int conversion, and unknown indexes are
        /// ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0:
                    this.Probability = (int)value;
                    break;
                case 1:
                    this.ItemMasterId = (int)value;
                    break;
            }
        }
        
        private MasterRepository MasterRepository { get { return _masters; } }

        /// <summary>
        /// Must run before ItemMaster is read, because _masters is null until then.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }
        
        /// <summary>
        /// Looked up again on every read, not cached, so a change to ItemMasterId changes the
        /// result at once. With no repository set, the call throws NullReferenceException. What
        /// GetItem returns for an id that has no entry is decided by MasterRepository.
        /// </summary>
        public ItemMaster ItemMaster
        {
            get
            {
               return MasterRepository.GetItem(ItemMasterId);
            }
        }
    }
    
    /// <summary>
    /// Record of 24 fields, indexed 0–23, holding the state of an interrupted dungeon: ids, random
    /// state and seed, turn, floor and time counters, the minimap, nested item, trap, tip, player
    /// and enemy data, and achievement lists.
    /// </summary>
    public class DungeonInterruptionData : IRecordAccessor, IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
    {
        protected MasterRepository _masters;
        public int Version { get; set; }
        public int DungeonId { get; set; }
        /// <summary>
        /// Raw bytes stored by reference as given. They are not numeric, so the number accessors
        /// skip index 2.
        /// </summary>
        public byte[] GameLogicRandomState { get; set; }
        public int FloorGenerationRandomSeed { get; set; }
        public int DungeonTurnCount { get; set; }
        public int FloorTurnCount { get; set; }
        public int FloorNumber { get; set; }
        public int ElapsedTime { get; set; }
        public int[] LapRecordsSeconds { get; set; }
        public bool IsStartFromCheckpoint { get; set; }
        /// <summary>
        /// Nullable, so null stays distinct from 0 through Get, Set and both number accessors.
        /// </summary>
        public int? EnemyHouseRoomNo { get; set; }
        public bool EnemyHouseVisited { get; set; }
        public int[] Minimap { get; set; }
        public int InitialItemIdCounter { get; set; }
        public int ItemIdCounter { get; set; }
        public ItemInterruptionData[] ItemInterruptionDataArray { get; set; }
        public TrapInterruptionData[] TrapInterruptionDataArray { get; set; }
        public TipsInterruptionData[] TipsInterruptionDataArray { get; set; }
        public int PlayerCharacterMasterId { get; set; }
        public PlayerInterruptionData PlayerInterruptionData { get; set; }
        public EnemyInterruptionData[] EnemyInterruptionDataArray { get; set; }
        public int[] EnemyAchievements { get; set; }
        public int[] ItemAchievements { get; set; }
        /// <summary>
        /// Another nullable counter, where null is kept apart from 0 in the same way as
        /// EnemyHouseRoomNo.
        /// </summary>
        public int? EnemyCrystalDropCountdownCounter { get; set; }
        /// <summary>
        /// Every parameter defaults to 0, false or null, which is also what the registered factory
        /// produces.
        /// </summary>
        public DungeonInterruptionData(int version = 0, int dungeonId = 0, byte[] gameLogicRandomState = null, int floorGenerationRandomSeed = 0, int dungeonTurnCount = 0, int floorTurnCount = 0, int floorNumber = 0, int elapsedTime = 0, int[] lapRecordsSeconds = null, bool isStartFromCheckpoint = false, int? enemyHouseRoomNo = null, bool enemyHouseVisited = false, int[] minimap = null, int initialItemIdCounter = 0, int itemIdCounter = 0, ItemInterruptionData[] itemInterruptionDataArray = null, TrapInterruptionData[] trapInterruptionDataArray = null, TipsInterruptionData[] tipsInterruptionDataArray = null, int playerCharacterMasterId = 0, PlayerInterruptionData playerInterruptionData = null, EnemyInterruptionData[] enemyInterruptionDataArray = null, int[] enemyAchievements = null, int[] itemAchievements = null, int? enemyCrystalDropCountdownCounter = null)
        {
            this.Version = version;
            this.DungeonId = dungeonId;
            this.GameLogicRandomState = gameLogicRandomState;
            this.FloorGenerationRandomSeed = floorGenerationRandomSeed;
            this.DungeonTurnCount = dungeonTurnCount;
            this.FloorTurnCount = floorTurnCount;
            this.FloorNumber = floorNumber;
            this.ElapsedTime = elapsedTime;
            this.LapRecordsSeconds = lapRecordsSeconds;
            this.IsStartFromCheckpoint = isStartFromCheckpoint;
            this.EnemyHouseRoomNo = enemyHouseRoomNo;
            this.EnemyHouseVisited = enemyHouseVisited;
            this.Minimap = minimap;
            this.InitialItemIdCounter = initialItemIdCounter;
            this.ItemIdCounter = itemIdCounter;
            this.ItemInterruptionDataArray = itemInterruptionDataArray;
            this.TrapInterruptionDataArray = trapInterruptionDataArray;
            this.TipsInterruptionDataArray = tipsInterruptionDataArray;
            this.PlayerCharacterMasterId = playerCharacterMasterId;
            this.PlayerInterruptionData = playerInterruptionData;
            this.EnemyInterruptionDataArray = enemyInterruptionDataArray;
            this.EnemyAchievements = enemyAchievements;
            this.ItemAchievements = itemAchievements;
            this.EnemyCrystalDropCountdownCounter = enemyCrystalDropCountdownCounter;
        }

        /// <summary>
        /// The order and indexes here fix the case numbers used by every accessor below, so
        /// inserting a field in the middle means renumbering all four switches. Fields of type int,
        /// int? and bool are flagged numeric, while byte arrays, int arrays and nested records are
        /// not.
        /// </summary>
        static DungeonInterruptionData()
        {
            TypeRepository.Register(typeof(DungeonInterruptionData),
                new ComplexTypeInfo(
                    typeof(DungeonInterruptionData),
                    new [] {
                        new RecordFieldInfo(typeof(int), "version", 0, true),
                        new RecordFieldInfo(typeof(int), "dungeon_id", 1, true),
                        new RecordFieldInfo(typeof(byte[]), "game_logic_random_state", 2, false),
                        new RecordFieldInfo(typeof(int), "floor_generation_random_seed", 3, true),
                        new RecordFieldInfo(typeof(int), "dungeon_turn_count", 4, true),
                        new RecordFieldInfo(typeof(int), "floor_turn_count", 5, true),
                        new RecordFieldInfo(typeof(int), "floor_number", 6, true),
                        new RecordFieldInfo(typeof(int), "elapsed_time", 7, true),
                        new RecordFieldInfo(typeof(int[]), "lap_records_seconds", 8, false),
                        new RecordFieldInfo(typeof(bool), "is_start_from_checkpoint", 9, true),
                        new RecordFieldInfo(typeof(int?), "enemy_house_room_no", 10, true),
                        new RecordFieldInfo(typeof(bool), "enemy_house_visited", 11, true),
                        new RecordFieldInfo(typeof(int[]), "minimap", 12, false),
                        new RecordFieldInfo(typeof(int), "initial_item_id_counter", 13, true),
                        new RecordFieldInfo(typeof(int), "item_id_counter", 14, true),
                        new RecordFieldInfo(typeof(ItemInterruptionData[]), "item_interruption_data_array", 15, false),
                        new RecordFieldInfo(typeof(TrapInterruptionData[]), "trap_interruption_data_array", 16, false),
                        new RecordFieldInfo(typeof(TipsInterruptionData[]), "tips_interruption_data_array", 17, false),
                        new RecordFieldInfo(typeof(int), "player_character_master_id", 18, true),
                        new RecordFieldInfo(typeof(PlayerInterruptionData), "player_interruption_data", 19, false),
                        new RecordFieldInfo(typeof(EnemyInterruptionData[]), "enemy_interruption_data_array", 20, false),
                        new RecordFieldInfo(typeof(int[]), "enemy_achievements", 21, false),
                        new RecordFieldInfo(typeof(int[]), "item_achievements", 22, false),
                        new RecordFieldInfo(typeof(int?), "enemy_crystal_drop_countdown_counter", 23, true),
                    },
                    -220502161,
                    () => new DungeonInterruptionData(
                    ),
                    null));
        }
        
        /// <summary>
        /// Value fields come back boxed, and reference fields come back as the stored reference.
        /// Indexes outside 0–23 return null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Version;
                case 1: return this.DungeonId;
                case 2: return this.GameLogicRandomState;
                case 3: return this.FloorGenerationRandomSeed;
                case 4: return this.DungeonTurnCount;
                case 5: return this.FloorTurnCount;
                case 6: return this.FloorNumber;
                case 7: return this.ElapsedTime;
                case 8: return this.LapRecordsSeconds;
                case 9: return this.IsStartFromCheckpoint;
                case 10: return this.EnemyHouseRoomNo;
                case 11: return this.EnemyHouseVisited;
                case 12: return this.Minimap;
                case 13: return this.InitialItemIdCounter;
                case 14: return this.ItemIdCounter;
                case 15: return this.ItemInterruptionDataArray;
                case 16: return this.TrapInterruptionDataArray;
                case 17: return this.TipsInterruptionDataArray;
                case 18: return this.PlayerCharacterMasterId;
                case 19: return this.PlayerInterruptionData;
                case 20: return this.EnemyInterruptionDataArray;
                case 21: return this.EnemyAchievements;
                case 22: return this.ItemAchievements;
                case 23: return this.EnemyCrystalDropCountdownCounter;
                default: return null;
            }
        }
        
        /// <summary>
        /// Serves exactly the 14 fields flagged numeric. The byte state, the arrays and
        /// PlayerInterruptionData (indexes 2, 8, 12, 15–17 and 19–22) fall to default, like unknown
        /// indexes.
        /// </summary>
        GeneratedCommon.Serialization.Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Version;
                case 1: return this.DungeonId;
                case 3: return this.FloorGenerationRandomSeed;
                case 4: return this.DungeonTurnCount;
                case 5: return this.FloorTurnCount;
                case 6: return this.FloorNumber;
                case 7: return this.ElapsedTime;
                // The two bool fields are passed through Number's own conversion from bool.
                case 9: return this.IsStartFromCheckpoint;
                case 10: return this.EnemyHouseRoomNo;
                case 11: return this.EnemyHouseVisited;
                case 13: return this.InitialItemIdCounter;
                case 14: return this.ItemIdCounter;
                case 18: return this.PlayerCharacterMasterId;
                case 23: return this.EnemyCrystalDropCountdownCounter;
                default: return default;
            }
        }
        
        /// <summary>
        /// For the int and bool fields, a null value throws NullReferenceException when unboxed;
        /// only the two int? fields and the reference fields accept null. Unknown indexes are
        /// ignored. An item or enemy array or a player record assigned here does not receive the
        /// repository until SetRepository is called again.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Version = (int)value;
                    break;
                case 1:
                    this.DungeonId = (int)value;
                    break;
                case 2:
                    this.GameLogicRandomState = (byte[])value;
                    break;
                case 3:
                    this.FloorGenerationRandomSeed = (int)value;
                    break;
                case 4:
                    this.DungeonTurnCount = (int)value;
                    break;
                case 5:
                    this.FloorTurnCount = (int)value;
                    break;
                case 6:
                    this.FloorNumber = (int)value;
                    break;
                case 7:
                    this.ElapsedTime = (int)value;
                    break;
                case 8:
                    this.LapRecordsSeconds = (int[])value;
                    break;
                case 9:
                    this.IsStartFromCheckpoint = (bool)value;
                    break;
                case 10:
                    this.EnemyHouseRoomNo = (int?)value;
                    break;
                case 11:
                    this.EnemyHouseVisited = (bool)value;
                    break;
                case 12:
                    this.Minimap = (int[])value;
                    break;
                case 13:
                    this.InitialItemIdCounter = (int)value;
                    break;
                case 14:
                    this.ItemIdCounter = (int)value;
                    break;
                case 15:
                    this.ItemInterruptionDataArray = (ItemInterruptionData[])value;
                    break;
                case 16:
                    this.TrapInterruptionDataArray = (TrapInterruptionData[])value;
                    break;
                case 17:
                    this.TipsInterruptionDataArray = (TipsInterruptionData[])value;
                    break;
                case 18:
                    this.PlayerCharacterMasterId = (int)value;
                    break;
                case 19:
                    this.PlayerInterruptionData = (PlayerInterruptionData)value;
                    break;
                case 20:
                    this.EnemyInterruptionDataArray = (EnemyInterruptionData[])value;
                    break;
                case 21:
                    this.EnemyAchievements = (int[])value;
                    break;
                case 22:
                    this.ItemAchievements = (int[])value;
                    break;
                case 23:
                    this.EnemyCrystalDropCountdownCounter = (int?)value;
                    break;
            }
        }
        
        /// <summary>
        /// Mirrors the numeric cases of Set, using Number's conversions to int, int? and bool.
        /// Non-numeric and unknown indexes are ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0:
                    this.Version = (int)value;
                    break;
                case 1:
                    this.DungeonId = (int)value;
                    break;
                case 3:
                    this.FloorGenerationRandomSeed = (int)value;
                    break;
                case 4:
                    this.DungeonTurnCount = (int)value;
                    break;
                case 5:
                    this.FloorTurnCount = (int)value;
                    break;
                case 6:
                    this.FloorNumber = (int)value;
                    break;
                case 7:
                    this.ElapsedTime = (int)value;
                    break;
                case 9:
                    this.IsStartFromCheckpoint = (bool)value;
                    break;
                case 10:
                    // The int? conversion can yield null, and that null is stored as is rather
                    // than becoming 0.
                    this.EnemyHouseRoomNo = (int?)value;
                    break;
                case 11:
                    this.EnemyHouseVisited = (bool)value;
                    break;
                case 13:
                    this.InitialItemIdCounter = (int)value;
                    break;
                case 14:
                    this.ItemIdCounter = (int)value;
                    break;
                case 18:
                    this.PlayerCharacterMasterId = (int)value;
                    break;
                case 23:
                    this.EnemyCrystalDropCountdownCounter = (int?)value;
                    break;
            }
        }
        
        private MasterRepository MasterRepository { get { return _masters; } }

        /// <summary>
        /// Stores the repository, then forwards it to the item array, the player record and the
        /// enemy array, each only if it is non-null at the time of the call; the trap and tips
        /// arrays are not given it. Because only the current children are reached, call this after
        /// all fields are filled.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (this.ItemInterruptionDataArray != null) this.ItemInterruptionDataArray.SetRepository(repository);
            // The cast to object makes this call bind to a SetRepository extension method that
            // accepts object.
            if (this.PlayerInterruptionData != null) ((object)this.PlayerInterruptionData).SetRepository(repository);
            if (this.EnemyInterruptionDataArray != null) this.EnemyInterruptionDataArray.SetRepository(repository);
        }
        

    }
}
