/*
 * Describes one item instance as an indexed record: its own id, the master row it points to, a
 * numeric modifier, an optional bonus ability and a cursed flag. The static constructor registers
 * the five fields by index, and the accessor methods read and write them by those same indices.
 * Offense and Defense combine the master's Strength with Value, so they and ItemMaster work only
 * after SetRepository has supplied the master data.
 */
using System;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using BrateVo.Drama;
using BrateVo.Drama.PrimitiveTypes;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class Item : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        /// <summary>
        /// 攻撃力
        /// </summary>
        public int? Offense => ItemMaster.Type != ItemCategoryType.Weapon ? null : (int?) Math.Max(0, ItemMaster.Strength + Value);

        /// <summary>
        /// 防御力
        /// </summary>
        public int? Defense => ItemMaster.Type != ItemCategoryType.Shield ? null : (int?) Math.Max(0, ItemMaster.Strength + Value); 

        public int Id { get; set; }
        public int ItemMasterId { get; set; }
        /// <summary>
        /// Added to ItemMaster.Strength for Offense (weapons) or Defense (shields), with the sum
        /// clamped at 0. Strength 5 and Value -8 give 0; Strength 5 and Value 3 give 8. For other
        /// categories both are null.
        /// </summary>
        public int Value { get; set; }
        public BonusAbility BonusAbility { get; set; }
        public bool IsCursed { get; set; }

        public Item(int id = 0, int itemMasterId = 0, int value = 0, BonusAbility bonusAbility = null, bool isCursed = false)
        {
            Id = id;
            ItemMasterId = itemMasterId;
            Value = value;
            BonusAbility = bonusAbility;
            IsCursed = isCursed;
        }

        static Item()
        {
            var fields = new[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int), "item_master_id", 1, true),
                new RecordFieldInfo(typeof(int), "value", 2, true),
                new RecordFieldInfo(typeof(BonusAbility), "bonus_ability", 3, false),
                new RecordFieldInfo(typeof(bool), "is_cursed", 4, true),
            };
            TypeRepository.Register(typeof(Item), new ComplexTypeInfo(typeof(Item), fields, -1022110739, () => new Item(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return ItemMasterId;
                case 2: return Value;
                case 3: return BonusAbility;
                case 4: return IsCursed;
                default: return null;
            }
        }

        /// <summary>
        /// Covers the int and bool fields only; index 3, the BonusAbility object, and unknown
        /// indices give default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 1: return (Number)ItemMasterId;
                case 2: return (Number)Value;
                case 4: return (Number)IsCursed;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Unknown indices are ignored; a boxed value of a different type from the property throws
        /// InvalidCastException.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: ItemMasterId = (int)value; break;
                case 2: Value = (int)value; break;
                case 3: BonusAbility = (BonusAbility)value; break;
                case 4: IsCursed = (bool)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: ItemMasterId = (int)value; break;
                case 2: Value = (int)value; break;
                case 4: IsCursed = (bool)value; break;
            }
        }

        /// <summary>
        /// Implemented explicitly so the public Id stays an int while IIdentifiable callers get it
        /// as an Identity.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();

        private MasterRepository MasterRepository => _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Looked up in the repository on every access rather than stored; throws
        /// NullReferenceException if SetRepository has not been called.
        /// </summary>
        public ItemMaster ItemMaster => MasterRepository.GetItem((int?)ItemMasterId);
    }
}
