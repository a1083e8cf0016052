/*
 * Holds one enemy's master-data row as a mutable record and exposes it to a generic record layer
 * by numeric field index. The static constructor registers a 39-entry field table (indices 0 to
 * 38) with TypeRepository. The four explicit accessor methods read and write the same properties
 * by those same indices, so a field's position has to match across the table and every switch.
 * After loading, SetRepository stores a MasterRepository and passes it on to DropCrystal, and
 * DropItemTableDungeonMaster then resolves its id through that repository. A few computed
 * properties derive flags from the raw fields.
 */
namespace BrateVo.DotRike
{
    using System;
    using WelneLio.Inventories;
    using GeneratedCommon;
    using GeneratedCommon.Dependency;
    using GeneratedCommon.Reflection;
    using GeneratedCommon.Serialization;

    /// <summary>
    /// Implements both an object-based and a Number-based accessor. Only value-type and
    /// nullable-int fields have Number paths; strings, arrays and nested records go through Get and
    /// Set alone.
    /// </summary>
    public class EnemyMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Set only through SetRepository and null until then. DropItemTableDungeonMaster reads it
        /// through the private MasterRepository property.
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// Casts the skill's Id through int into SkillType. A missing Skill and a Skill whose Id is
        /// 0 both give the SkillType with value 0.
        /// </summary>
        public SkillType SkillId => (SkillType)(this.Skill != null ? (int)this.Skill.Id : 0);

        /// <summary>
        /// The null-conditional access makes the comparison lifted. With DropCrystal null the left
        /// side is null and null &gt; 0 is false, so no crystal counts as no drop. A crystal with
        /// Probability 0 also gives false.
        /// </summary>
        public bool IsDropCrystal => this.DropCrystal?.Probability > 0;

        /// <summary>
        /// Only a strictly positive rate allows capture; 0 or a negative rate both yield false.
        /// </summary>
        public bool CanCapture => (this.CaptureSuccessRate > 0);

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public EnemyType Type { get; set; }

        public int Hp { get; set; }

        public int Exp { get; set; }

        public int Atk { get; set; }

        public int Def { get; set; }

        public StrategyType StrategyId { get; set; }

        public int StrategyValue1 { get; set; }

        public int StrategyValue2 { get; set; }

        public int[] StrategyRestValues { get; set; }

        public Skill Skill { get; set; }

        public SkillConditionType SkillConditionType { get; set; }

        public int SkillConditionValue { get; set; }

        public int SkillInvokeProbability { get; set; }

        public string SkillInvokeMessage { get; set; }

        public int InitialLightSleepProbability { get; set; }

        public int PopupLightSleepProbability { get; set; }

        public Ability[] Abilities { get; set; }

        public bool CanMoveWater { get; set; }

        public bool IsBoss { get; set; }

        public bool IsQuad { get; set; }

        public int ItemDropProbability { get; set; }

        public EnemyDropItemTableType DropItemTableType { get; set; }

        public int ItemDropFloorCount { get; set; }

        /// <summary>
        /// Nullable id of a dungeon record. When it is null, DropItemTableDungeonMaster returns
        /// null; when it has a value, that property looks the dungeon up in the repository.
        /// </summary>
        public int? DropItemTableDungeonMasterId { get; set; }

        public DropCrystal DropCrystal { get; set; }

        public int GoldDropProbability { get; set; }

        public int GoldBaseValue { get; set; }

        public int GoldCorrectionRate { get; set; }

        public int CaptureSuccessRate { get; set; }

        public int? SecondFormEnemyMasterId { get; set; }

        public int ImageId { get; set; }

        public EnemyAttackMotionType AttackMotionId { get; set; }

        public SkillMotionType SkillMotionId { get; set; }

        public int? BossEncounterDramaId { get; set; }

        public int? BossDeathDramaId { get; set; }

        public string Memo { get; set; }

        /// <summary>
        /// Every parameter is optional, so the parameterless factory lambda passed to
        /// TypeRepository can call this constructor with no arguments. Most fields default to 0,
        /// false or null, but six enums default to named members: EnemyType.None,
        /// StrategyType.Normal, SkillConditionType.None,
        /// EnemyDropItemTableType.EnemyDropItemMaster, EnemyAttackMotionType.Goblin_Knight and
        /// SkillMotionType.OnlyPlay. Arrays and nested objects are stored as the same references
        /// passed in.
        /// </summary>
        public EnemyMaster(int id = default(int), string name = default(string), string description = default(string), EnemyType type = EnemyType.None, int hp = default(int), int exp = default(int), int atk = default(int), int def = default(int), StrategyType strategyId = StrategyType.Normal, int strategyValue1 = default(int), int strategyValue2 = default(int), int[] strategyRestValues = default(int[]), Skill skill = default(Skill), SkillConditionType skillConditionType = BrateVo.DotRike.SkillConditionType.None, int skillConditionValue = default(int), int skillInvokeProbability = default(int), string skillInvokeMessage = default(string), int initialLightSleepProbability = default(int), int popupLightSleepProbability = default(int), Ability[] abilities = default(Ability[]), bool canMoveWater = default(bool), bool isBoss = default(bool), bool isQuad = default(bool), int itemDropProbability = default(int), EnemyDropItemTableType dropItemTableType = EnemyDropItemTableType.EnemyDropItemMaster, int itemDropFloorCount = default(int), int? dropItemTableDungeonMasterId = default(int?), DropCrystal dropCrystal = default(DropCrystal), int goldDropProbability = default(int), int goldBaseValue = default(int), int goldCorrectionRate = default(int), int captureSuccessRate = default(int), int? secondFormEnemyMasterId = default(int?), int imageId = default(int), EnemyAttackMotionType attackMotionId = EnemyAttackMotionType.Goblin_Knight, SkillMotionType skillMotionId = SkillMotionType.OnlyPlay, int? bossEncounterDramaId = default(int?), int? bossDeathDramaId = default(int?), string memo = default(string))
        {
            this.Id = id;
            this.Name = name;
            this.Description = description;
            this.Type = type;
            this.Hp = hp;
            this.Exp = exp;
            this.Atk = atk;
            this.Def = def;
            this.StrategyId = strategyId;
            this.StrategyValue1 = strategyValue1;
            this.StrategyValue2 = strategyValue2;
            this.StrategyRestValues = strategyRestValues;
            this.Skill = skill;
            this.SkillConditionType = skillConditionType;
            this.SkillConditionValue = skillConditionValue;
            this.SkillInvokeProbability = skillInvokeProbability;
            this.SkillInvokeMessage = skillInvokeMessage;
            this.InitialLightSleepProbability = initialLightSleepProbability;
            this.PopupLightSleepProbability = popupLightSleepProbability;
            this.Abilities = abilities;
            this.CanMoveWater = canMoveWater;
            this.IsBoss = isBoss;
            this.IsQuad = isQuad;
            this.ItemDropProbability = itemDropProbability;
            this.DropItemTableType = dropItemTableType;
            this.ItemDropFloorCount = itemDropFloorCount;
            this.DropItemTableDungeonMasterId = dropItemTableDungeonMasterId;
            this.DropCrystal = dropCrystal;
            this.GoldDropProbability = goldDropProbability;
            this.GoldBaseValue = goldBaseValue;
            this.GoldCorrectionRate = goldCorrectionRate;
            this.CaptureSuccessRate = captureSuccessRate;
            this.SecondFormEnemyMasterId = secondFormEnemyMasterId;
            this.ImageId = imageId;
            this.AttackMotionId = attackMotionId;
            this.SkillMotionId = skillMotionId;
            this.BossEncounterDramaId = bossEncounterDramaId;
            this.BossDeathDramaId = bossDeathDramaId;
            this.Memo = memo;
        }

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used, so the type
        /// is registered before any EnemyMaster exists. Each RecordFieldInfo gives the CLR type,
        /// the snake_case column name and the index that Get, Set, GetNumber and SetNumber switch
        /// on. The last flag is true for exactly the indices that GetNumber and SetNumber handle.
        /// </summary>
        static EnemyMaster()
        {
            TypeRepository.Register(typeof(EnemyMaster), new ComplexTypeInfo(typeof(EnemyMaster), new[]{
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(string), "name", 1, false),
                new RecordFieldInfo(typeof(string), "description", 2, false),
                new RecordFieldInfo(typeof(EnemyType), "type", 3, true),
                new RecordFieldInfo(typeof(int), "hp", 4, true),
                new RecordFieldInfo(typeof(int), "exp", 5, true),
                new RecordFieldInfo(typeof(int), "atk", 6, true),
                new RecordFieldInfo(typeof(int), "def", 7, true),
                new RecordFieldInfo(typeof(StrategyType), "strategy_id", 8, true),
                new RecordFieldInfo(typeof(int), "strategy_value1", 9, true),
                new RecordFieldInfo(typeof(int), "strategy_value2", 10, true),
                new RecordFieldInfo(typeof(int[]), "strategy_rest_values", 11, false),
                new RecordFieldInfo(typeof(Skill), "skill", 12, false),
                new RecordFieldInfo(typeof(SkillConditionType), "skill_condition_type", 13, true),
                new RecordFieldInfo(typeof(int), "skill_condition_value", 14, true),
                new RecordFieldInfo(typeof(int), "skill_invoke_probability", 15, true),
                new RecordFieldInfo(typeof(string), "skill_invoke_message", 16, false),
                new RecordFieldInfo(typeof(int), "initial_light_sleep_probability", 17, true),
                new RecordFieldInfo(typeof(int), "popup_light_sleep_probability", 18, true),
                new RecordFieldInfo(typeof(Ability[]), "abilities", 19, false),
                new RecordFieldInfo(typeof(bool), "can_move_water", 20, true),
                new RecordFieldInfo(typeof(bool), "is_boss", 21, true),
                new RecordFieldInfo(typeof(bool), "is_quad", 22, true),
                new RecordFieldInfo(typeof(int), "item_drop_probability", 23, true),
                new RecordFieldInfo(typeof(EnemyDropItemTableType), "drop_item_table_type", 24, true),
                new RecordFieldInfo(typeof(int), "item_drop_floor_count", 25, true),
                new RecordFieldInfo(typeof(int?), "drop_item_table_dungeon_master_id", 26, true),
                new RecordFieldInfo(typeof(DropCrystal), "drop_crystal", 27, false),
                new RecordFieldInfo(typeof(int), "gold_drop_probability", 28, true),
                new RecordFieldInfo(typeof(int), "gold_base_value", 29, true),
                new RecordFieldInfo(typeof(int), "gold_correction_rate", 30, true),
                new RecordFieldInfo(typeof(int), "capture_success_rate", 31, true),
                new RecordFieldInfo(typeof(int?), "second_form_enemy_master_id", 32, true),
                new RecordFieldInfo(typeof(int), "image_id", 33, true),
                new RecordFieldInfo(typeof(EnemyAttackMotionType), "attack_motion_id", 34, true),
                new RecordFieldInfo(typeof(SkillMotionType), "skill_motion_id", 35, true),
                new RecordFieldInfo(typeof(int?), "boss_encounter_drama_id", 36, true),
                new RecordFieldInfo(typeof(int?), "boss_death_drama_id", 37, true),
                new RecordFieldInfo(typeof(string), "memo", 38, false)
            }, -777244558, () => new EnemyMaster(), null));
        }

        /// <summary>
        /// Returns the property at the table index, boxing value types. Enums come back boxed as
        /// their enum type, and nullable ints come back as null or a boxed int. An index outside 0
        /// to 38 also returns null, the same as a null string or array field, so a null result
        /// alone does not show whether the index was valid.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Name;
                case 2: return this.Description;
                case 3: return this.Type;
                case 4: return this.Hp;
                case 5: return this.Exp;
                case 6: return this.Atk;
                case 7: return this.Def;
                case 8: return this.StrategyId;
                case 9: return this.StrategyValue1;
                case 10: return this.StrategyValue2;
                case 11: return this.StrategyRestValues;
                case 12: return this.Skill;
                case 13: return this.SkillConditionType;
                case 14: return this.SkillConditionValue;
                case 15: return this.SkillInvokeProbability;
                case 16: return this.SkillInvokeMessage;
                case 17: return this.InitialLightSleepProbability;
                case 18: return this.PopupLightSleepProbability;
                case 19: return this.Abilities;
                case 20: return this.CanMoveWater;
                case 21: return this.IsBoss;
                case 22: return this.IsQuad;
                case 23: return this.ItemDropProbability;
                case 24: return this.DropItemTableType;
                case 25: return this.ItemDropFloorCount;
                case 26: return this.DropItemTableDungeonMasterId;
                case 27: return this.DropCrystal;
                case 28: return this.GoldDropProbability;
                case 29: return this.GoldBaseValue;
                case 30: return this.GoldCorrectionRate;
                case 31: return this.CaptureSuccessRate;
                case 32: return this.SecondFormEnemyMasterId;
                case 33: return this.ImageId;
                case 34: return this.AttackMotionId;
                case 35: return this.SkillMotionId;
                case 36: return this.BossEncounterDramaId;
                case 37: return this.BossDeathDramaId;
                case 38: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Numeric view of the same fields. Indices 1, 2, 11, 12, 16, 19, 27 and 38 (strings,
        /// arrays, Skill and DropCrystal) have no case and fall to default(Number), as does any
        /// out-of-range index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                // Each enum is cast to Int32 first, so the Number holds the underlying integer
                // rather than the enum type.
                case 3: return (Int32)this.Type;
                case 4: return this.Hp;
                case 5: return this.Exp;
                case 6: return this.Atk;
                case 7: return this.Def;
                case 8: return (Int32)this.StrategyId;
                case 9: return this.StrategyValue1;
                case 10: return this.StrategyValue2;
                case 13: return (Int32)this.SkillConditionType;
                case 14: return this.SkillConditionValue;
                case 15: return this.SkillInvokeProbability;
                case 17: return this.InitialLightSleepProbability;
                case 18: return this.PopupLightSleepProbability;
                // CanMoveWater, IsBoss and IsQuad are returned as bool and rely on Number's
                // conversion from bool, so the numeric path covers flags as well as counts.
                case 20: return this.CanMoveWater;
                case 21: return this.IsBoss;
                case 22: return this.IsQuad;
                case 23: return this.ItemDropProbability;
                case 24: return (Int32)this.DropItemTableType;
                case 25: return this.ItemDropFloorCount;
                // The int? fields rely on Number's conversion from a nullable int, so an empty id
                // still yields a Number here.
                case 26: return this.DropItemTableDungeonMasterId;
                case 28: return this.GoldDropProbability;
                case 29: return this.GoldBaseValue;
                case 30: return this.GoldCorrectionRate;
                case 31: return this.CaptureSuccessRate;
                case 32: return this.SecondFormEnemyMasterId;
                case 33: return this.ImageId;
                case 34: return (Int32)this.AttackMotionId;
                case 35: return (Int32)this.SkillMotionId;
                case 36: return this.BossEncounterDramaId;
                case 37: return this.BossDeathDramaId;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Writes the property at the index by casting the boxed value. Value-type cases unbox, so
        /// a null value throws NullReferenceException and a box of another numeric type, such as a
        /// long for an int field, throws InvalidCastException. String, array and object cases
        /// accept null. Indices with no case are ignored without error.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (Int32)value; break;
                case 1: this.Name = (String)value; break;
                case 2: this.Description = (String)value; break;
                case 3: this.Type = (EnemyType)value; break;
                case 4: this.Hp = (Int32)value; break;
                case 5: this.Exp = (Int32)value; break;
                case 6: this.Atk = (Int32)value; break;
                case 7: this.Def = (Int32)value; break;
                case 8: this.StrategyId = (StrategyType)value; break;
                case 9: this.StrategyValue1 = (Int32)value; break;
                case 10: this.StrategyValue2 = (Int32)value; break;
                case 11: this.StrategyRestValues = (Int32[])value; break;
                case 12: this.Skill = (Skill)value; break;
                case 13: this.SkillConditionType = (SkillConditionType)value; break;
                case 14: this.SkillConditionValue = (Int32)value; break;
                case 15: this.SkillInvokeProbability = (Int32)value; break;
                case 16: this.SkillInvokeMessage = (String)value; break;
                case 17: this.InitialLightSleepProbability = (Int32)value; break;
                case 18: this.PopupLightSleepProbability = (Int32)value; break;
                case 19: this.Abilities = (Ability[])value; break;
                case 20: this.CanMoveWater = (Boolean)value; break;
                case 21: this.IsBoss = (Boolean)value; break;
                case 22: this.IsQuad = (Boolean)value; break;
                case 23: this.ItemDropProbability = (Int32)value; break;
                case 24: this.DropItemTableType = (EnemyDropItemTableType)value; break;
                case 25: this.ItemDropFloorCount = (Int32)value; break;
                // The Int32? cast accepts either null or a boxed int, so these nullable id fields
                // can be cleared through Set.
                case 26: this.DropItemTableDungeonMasterId = (Int32?)value; break;
                case 27: this.DropCrystal = (DropCrystal)value; break;
                case 28: this.GoldDropProbability = (Int32)value; break;
                case 29: this.GoldBaseValue = (Int32)value; break;
                case 30: this.GoldCorrectionRate = (Int32)value; break;
                case 31: this.CaptureSuccessRate = (Int32)value; break;
                case 32: this.SecondFormEnemyMasterId = (Int32?)value; break;
                case 33: this.ImageId = (Int32)value; break;
                case 34: this.AttackMotionId = (EnemyAttackMotionType)value; break;
                case 35: this.SkillMotionId = (SkillMotionType)value; break;
                case 36: this.BossEncounterDramaId = (Int32?)value; break;
                case 37: this.BossDeathDramaId = (Int32?)value; break;
                case 38: this.Memo = (String)value; break;
            }
        }

        /// <summary>
        /// Mirror of GetNumber for writes, covering the same 31 indices. Enum fields take an
        /// explicit Int32 conversion of the Number first, so any integer is stored even if no enum
        /// member has that value. Unlisted indices are ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (Int32)value; break;
                case 3: this.Type = (EnemyType)(Int32)value; break;
                case 4: this.Hp = (Int32)value; break;
                case 5: this.Exp = (Int32)value; break;
                case 6: this.Atk = (Int32)value; break;
                case 7: this.Def = (Int32)value; break;
                case 8: this.StrategyId = (StrategyType)(Int32)value; break;
                case 9: this.StrategyValue1 = (Int32)value; break;
                case 10: this.StrategyValue2 = (Int32)value; break;
                case 13: this.SkillConditionType = (SkillConditionType)(Int32)value; break;
                case 14: this.SkillConditionValue = (Int32)value; break;
                case 15: this.SkillInvokeProbability = (Int32)value; break;
                case 17: this.InitialLightSleepProbability = (Int32)value; break;
                case 18: this.PopupLightSleepProbability = (Int32)value; break;
                // Converts the Number to bool through Number's explicit conversion, the reverse of
                // the bool path in GetNumber.
                case 20: this.CanMoveWater = (Boolean)value; break;
                case 21: this.IsBoss = (Boolean)value; break;
                case 22: this.IsQuad = (Boolean)value; break;
                case 23: this.ItemDropProbability = (Int32)value; break;
                case 24: this.DropItemTableType = (EnemyDropItemTableType)(Int32)value; break;
                case 25: this.ItemDropFloorCount = (Int32)value; break;
                case 26: this.DropItemTableDungeonMasterId = (Int32?)value; break;
                case 28: this.GoldDropProbability = (Int32)value; break;
                case 29: this.GoldBaseValue = (Int32)value; break;
                case 30: this.GoldCorrectionRate = (Int32)value; break;
                case 31: this.CaptureSuccessRate = (Int32)value; break;
                case 32: this.SecondFormEnemyMasterId = (Int32?)value; break;
                case 33: this.ImageId = (Int32)value; break;
                case 34: this.AttackMotionId = (EnemyAttackMotionType)(Int32)value; break;
                case 35: this.SkillMotionId = (SkillMotionType)(Int32)value; break;
                case 36: this.BossEncounterDramaId = (Int32?)value; break;
                case 37: this.BossDeathDramaId = (Int32?)value; break;
            }
        }

        /// <summary>
        /// Explicit interface member, reached only through an IIdentifiable reference. It wraps the
        /// int Id via ToIdentity on each read, so changing Id through Set or SetNumber changes the
        /// identity too.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Stores the repository, then passes it to DropCrystal when one is present; a null
        /// DropCrystal is skipped. A crystal assigned through Set after this call has not received
        /// the repository unless SetRepository runs again.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if(this.DropCrystal != null) this.DropCrystal.SetRepository<MasterRepository>(repository);
        }

        /// <summary>
        /// When the id is empty, it returns null without touching the repository. Otherwise it
        /// calls GetDungeon on the stored repository on every read, so SetRepository must have run
        /// first for the lookup to have a repository.
        /// </summary>
        public DungeonMaster DropItemTableDungeonMaster => !this.DropItemTableDungeonMasterId.HasValue ? null : this.MasterRepository.GetDungeon(this.DropItemTableDungeonMasterId.Value);

    }
}
