/*
 * Holds a player's state as a record that extends the shared character data. From the base it
 * takes position, facing, HP and status; it adds satiety, power, experience, gold, the item list,
 * equipment, and further counters and flags. The static constructor registers all 23 fields, the
 * first five belonging to the base, as a MergedChildTypeInfo with discriminator 1. Equipment
 * lookups match EquipmentItemIds against the Items list and read each item's master category.
 * Level scans the experience table, so it needs SetRepository to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using BrateVo.Drama;

namespace BrateVo.DotRike
{
    public class PlayerInterruptionData : CharacterInterruptionData, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// True when any entry of EquipmentItemIds equals the item's Id; a null EquipmentItemIds
        /// gives false. EquippedItems below follows EquipmentItemIds in order and, for each id,
        /// takes the first Items entry whose Item has that Id. First throws
        /// InvalidOperationException when an id has no such entry, so every equipped id must be
        /// present in Items. EquippedWeapon, EquippedShield and EquippedAccessory return the first
        /// equipped item of their category, or null.
        /// </summary>
        public bool IsEquipItem(Item item) => EquipmentItemIds?.Any(x => x == item.Id) ?? false;

        /// <summary>
        /// 装備中アイテム
        /// </summary>
        public IEnumerable<Item> EquippedItems => EquipmentItemIds?.Select(id => Items.Select(e => e.Item).First(t => t.Id == id)) ?? Enumerable.Empty<Item>();
        /// <summary>
        /// 装備中の武器
        /// </summary>
        public Item EquippedWeapon => EquippedItems.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Weapon);
        /// <summary>
        /// 装備中の盾
        /// </summary>
        public Item EquippedShield => EquippedItems.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Shield);
        /// <summary>
        /// 装備中のアクセ
        /// </summary>
        public Item EquippedAccessory => EquippedItems.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Accessory);

        /// <summary>
        /// プレイヤーレベル
        /// </summary>
        public int Level
        {
            // Returns the highest Level among experience rows whose Exp threshold is at or below
            // the player's Exp. Rows are compared independently, so their order in PlayerExps does
            // not matter. Example: rows (1, 0), (2, 10), (3, 30) with Exp 25 match the first two
            // and give 2; Exp 30 gives 3.
            get
            {
                // Starting at 1 means an empty table, or one with no matching rows, still yields
                // level 1, and Math.Max keeps a row with a Level below 1 from lowering it.
                var level = 1;
                foreach (var exp in _masters.PlayerExps)
                {
                    if (exp.Exp <= Exp)
                    {
                        level = Math.Max(level, exp.Level);
                    }
                }
                return level;
            }
        }

        /// <summary>
        /// Identifies this subtype among character data; the static constructor registers the type
        /// with discriminator 1.
        /// </summary>
        public override CharacterInterruptionDataType Discriminator => CharacterInterruptionDataType.PlayerInterruptionData;

        public int Satiety { get; set; }
        public int MaxSatiety { get; set; }
        public int SatietyInternal { get; set; }
        public int Power { get; set; }
        public int MaxPower { get; set; }
        public int Exp { get; set; }
        public int Gold { get; set; }
        public bool IsSkinDiving { get; set; }
        public ItemInterruptionData[] Items { get; set; }
        public int[] EquipmentItemIds { get; set; }
        public int[] IdentifiedItemMasterIds { get; set; }
        public int HpNaturalHealingFraction { get; set; }
        public int? DoubleSpeedStep { get; set; }
        public bool ItemSortedOnTurn { get; set; }
        public int? EquippedHeadgearMasterId { get; set; }
        public SealType Sealing { get; set; }
        public int? ContinueCount { get; set; }
        public int? DeathReason { get; set; }

        /// <summary>
        /// All parameters are optional, so the registered factory's new PlayerInterruptionData()
        /// yields zeros, Dir.N, SealType.None and null for the arrays and nullable fields.
        /// </summary>
        public PlayerInterruptionData(int loc = 0, Dir dir = Dir.N, int hp = 0, int maxHp = 0, int[] statusData = null, int satiety = 0, int maxSatiety = 0, int satietyInternal = 0, int power = 0, int maxPower = 0, int exp = 0, int gold = 0, bool isSkinDiving = false, ItemInterruptionData[] items = null, int[] equipmentItemIds = null, int[] identifiedItemMasterIds = null, int hpNaturalHealingFraction = 0, int? doubleSpeedStep = null, bool itemSortedOnTurn = false, int? equippedHeadgearMasterId = null, SealType sealing = SealType.None, int? continueCount = null, int? deathReason = null)
            : base(0, Dir.N, 0, 0, null)
        {
            // The base constructor receives fixed zeros, Dir.N and null, so the inherited Loc,
            // Dir, Hp, MaxHp and StatusData are set from the parameters here instead.
            Loc = loc;
            Dir = dir;
            Hp = hp;
            MaxHp = maxHp;
            StatusData = statusData;
            Satiety = satiety;
            MaxSatiety = maxSatiety;
            SatietyInternal = satietyInternal;
            Power = power;
            MaxPower = maxPower;
            Exp = exp;
            Gold = gold;
            IsSkinDiving = isSkinDiving;
            Items = items;
            EquipmentItemIds = equipmentItemIds;
            IdentifiedItemMasterIds = identifiedItemMasterIds;
            HpNaturalHealingFraction = hpNaturalHealingFraction;
            DoubleSpeedStep = doubleSpeedStep;
            ItemSortedOnTurn = itemSortedOnTurn;
            EquippedHeadgearMasterId = equippedHeadgearMasterId;
            Sealing = sealing;
            ContinueCount = continueCount;
            DeathReason = deathReason;
        }

        /// <summary>
        /// Indices 0 to 4 are the inherited fields and 5 onward are this class's own. The boolean
        /// is true for the int, bool, enum and int? fields and false for the arrays. Get, Set,
        /// GetNumber and SetNumber use the same indices, so adding or reordering a field means
        /// changing all five places together.
        /// </summary>
        static PlayerInterruptionData()
        {
            var fields = new[]
            {
                new RecordFieldInfo(typeof(int), "loc", 0, true),
                new RecordFieldInfo(typeof(Dir), "dir", 1, true),
                new RecordFieldInfo(typeof(int), "hp", 2, true),
                new RecordFieldInfo(typeof(int), "max_hp", 3, true),
                new RecordFieldInfo(typeof(int[]), "status_data", 4, false),
                new RecordFieldInfo(typeof(int), "satiety", 5, true),
                new RecordFieldInfo(typeof(int), "max_satiety", 6, true),
                new RecordFieldInfo(typeof(int), "satiety_internal", 7, true),
                new RecordFieldInfo(typeof(int), "power", 8, true),
                new RecordFieldInfo(typeof(int), "max_power", 9, true),
                new RecordFieldInfo(typeof(int), "exp", 10, true),
                new RecordFieldInfo(typeof(int), "gold", 11, true),
                new RecordFieldInfo(typeof(bool), "is_skin_diving", 12, true),
                new RecordFieldInfo(typeof(ItemInterruptionData[]), "items", 13, false),
                new RecordFieldInfo(typeof(int[]), "equipment_item_ids", 14, false),
                new RecordFieldInfo(typeof(int[]), "identified_item_master_ids", 15, false),
                new RecordFieldInfo(typeof(int), "hp_natural_healing_fraction", 16, true),
                new RecordFieldInfo(typeof(int?), "double_speed_step", 17, true),
                new RecordFieldInfo(typeof(bool), "item_sorted_on_turn", 18, true),
                new RecordFieldInfo(typeof(int?), "equipped_headgear_master_id", 19, true),
                new RecordFieldInfo(typeof(SealType), "sealing", 20, true),
                new RecordFieldInfo(typeof(int?), "continue_count", 21, true),
                new RecordFieldInfo(typeof(int?), "death_reason", 22, true),
            };
            int? discriminator = 1;
            TypeRepository.Register(typeof(PlayerInterruptionData), new MergedChildTypeInfo(typeof(PlayerInterruptionData), fields, 516232576, () => new PlayerInterruptionData(), discriminator, null));
        }

        /// <summary>
        /// Nullable fields come back boxed, so a DoubleSpeedStep with no value returns null, the
        /// same as an unknown index.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Loc;
                case 1: return Dir;
                case 2: return Hp;
                case 3: return MaxHp;
                case 4: return StatusData;
                case 5: return Satiety;
                case 6: return MaxSatiety;
                case 7: return SatietyInternal;
                case 8: return Power;
                case 9: return MaxPower;
                case 10: return Exp;
                case 11: return Gold;
                case 12: return IsSkinDiving;
                case 13: return Items;
                case 14: return EquipmentItemIds;
                case 15: return IdentifiedItemMasterIds;
                case 16: return HpNaturalHealingFraction;
                case 17: return DoubleSpeedStep;
                case 18: return ItemSortedOnTurn;
                case 19: return EquippedHeadgearMasterId;
                case 20: return Sealing;
                case 21: return ContinueCount;
                case 22: return DeathReason;
                default: return null;
            }
        }

        /// <summary>
        /// Handles every index whose flag is true in the field table; the arrays at 4, 13, 14 and
        /// 15 and unknown indices give default(Number). Dir and Sealing go through their int
        /// values.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Loc;
                case 1: return (Number)(int)Dir;
                case 2: return (Number)Hp;
                case 3: return (Number)MaxHp;
                case 5: return (Number)Satiety;
                case 6: return (Number)MaxSatiety;
                case 7: return (Number)SatietyInternal;
                case 8: return (Number)Power;
                case 9: return (Number)MaxPower;
                case 10: return (Number)Exp;
                case 11: return (Number)Gold;
                case 12: return (Number)IsSkinDiving;
                case 16: return (Number)HpNaturalHealingFraction;
                case 17: return (Number)DoubleSpeedStep;
                case 18: return (Number)ItemSortedOnTurn;
                case 19: return (Number)EquippedHeadgearMasterId;
                case 20: return (Number)(int)Sealing;
                case 21: return (Number)ContinueCount;
                case 22: return (Number)DeathReason;
                default: return default(Number);
            }
        }

        /// <summary>
        /// The int? cases accept either a boxed int or null, because unboxing null to a nullable
        /// type gives no value; the other value-type cases throw on null.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Loc = (int)value; break;
                case 1: Dir = (Dir)value; break;
                case 2: Hp = (int)value; break;
                case 3: MaxHp = (int)value; break;
                case 4: StatusData = (int[])value; break;
                case 5: Satiety = (int)value; break;
                case 6: MaxSatiety = (int)value; break;
                case 7: SatietyInternal = (int)value; break;
                case 8: Power = (int)value; break;
                case 9: MaxPower = (int)value; break;
                case 10: Exp = (int)value; break;
                case 11: Gold = (int)value; break;
                case 12: IsSkinDiving = (bool)value; break;
                case 13: Items = (ItemInterruptionData[])value; break;
                case 14: EquipmentItemIds = (int[])value; break;
                case 15: IdentifiedItemMasterIds = (int[])value; break;
                case 16: HpNaturalHealingFraction = (int)value; break;
                case 17: DoubleSpeedStep = (int?)value; break;
                case 18: ItemSortedOnTurn = (bool)value; break;
                case 19: EquippedHeadgearMasterId = (int?)value; break;
                case 20: Sealing = (SealType)value; break;
                case 21: ContinueCount = (int?)value; break;
                case 22: DeathReason = (int?)value; break;
            }
        }

        /// <summary>
        /// Matches GetNumber's index set; Dir and Sealing are rebuilt from int with no range check,
        /// and the array indices are ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Loc = (int)value; break;
                case 1: Dir = (Dir)(int)value; break;
                case 2: Hp = (int)value; break;
                case 3: MaxHp = (int)value; break;
                case 5: Satiety = (int)value; break;
                case 6: MaxSatiety = (int)value; break;
                case 7: SatietyInternal = (int)value; break;
                case 8: Power = (int)value; break;
                case 9: MaxPower = (int)value; break;
                case 10: Exp = (int)value; break;
                case 11: Gold = (int)value; break;
                case 12: IsSkinDiving = (bool)value; break;
                case 16: HpNaturalHealingFraction = (int)value; break;
                case 17: DoubleSpeedStep = (int?)value; break;
                case 18: ItemSortedOnTurn = (bool)value; break;
                case 19: EquippedHeadgearMasterId = (int?)value; break;
                case 20: Sealing = (SealType)(int)value; break;
                case 21: ContinueCount = (int?)value; break;
                case 22: DeathReason = (int?)value; break;
            }
        }

        /// <summary>
        /// Stores the repository that Level reads and hands it to the Items entries, skipping a
        /// null Items array; if Items is replaced later, this must be called again.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (Items != null)
            {
                DependentExtensions.SetRepository<ItemInterruptionData, MasterRepository>(Items, repository);
            }
        }
    }
}
