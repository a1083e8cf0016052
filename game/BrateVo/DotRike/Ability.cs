/*
 * Represents an ability as an id and integer value pair and maps each enemy type to its matching
 * killer or protector ability. The static constructor registers the type with TypeRepository,
 * giving a field schema and a factory. Generic serialization code then reads and writes the two
 * fields by position through the record accessor interfaces. Field positions 0 and 1 must match in
 * both places.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class Ability : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        #region 怪物キラー & ガード アビリティ表示用文字列生成

        /// <summary>
        /// Seven enemy types have a killer ability; any other type returns null, so callers must
        /// handle the missing case.
        /// </summary>
        public static AbilityType? GetEnemyKillerAbilityType(EnemyType type)
        {
            switch (type)
            {
                case EnemyType.Beast: return AbilityType.BeastKiller;
                case EnemyType.Inorganic: return AbilityType.InorganicKiller;
                case EnemyType.DemiHuman: return AbilityType.DemiHumanKiller;
                case EnemyType.Dragon: return AbilityType.DragonKiller;
                case EnemyType.Slime: return AbilityType.SlimeKiller;
                case EnemyType.Plant: return AbilityType.PlantKiller;
                case EnemyType.Devil: return AbilityType.DevilKiller;
                default: return null;
            }
        }

        /// <summary>
        /// Covers the same seven enemy types as the killer mapping but returns protector abilities,
        /// with null for the rest.
        /// </summary>
        public static AbilityType? GetEnemyProtectorAbilityType(EnemyType type)
        {
            switch (type)
            {
                case EnemyType.Beast: return AbilityType.BeastProtector;
                case EnemyType.Inorganic: return AbilityType.InorganicProtector;
                case EnemyType.DemiHuman: return AbilityType.DemiHumanProtector;
                case EnemyType.Dragon: return AbilityType.DragonProtector;
                case EnemyType.Slime: return AbilityType.SlimeProtector;
                case EnemyType.Plant: return AbilityType.PlantProtector;
                case EnemyType.Devil: return AbilityType.DevilProtector;
                default: return null;
            }
        }

        #endregion

        public AbilityType Id { get; set; }
        public int Value { get; set; }

        /// <summary>
        /// Called with no arguments, this gives AbilityType.None with value 0, which is what the
        /// registered factory lambda builds.
        /// </summary>
        public Ability(AbilityType id = AbilityType.None, int value = 0)
        {
            Id = id;
            Value = value;
        }

        static Ability()
        {
            // The positions 0 and 1 declared here are the indexes that Get, Set, GetNumber and
            // SetNumber switch on.
            TypeRepository.Register(typeof(Ability), new ComplexTypeInfo(typeof(Ability), new[]
            {
                new RecordFieldInfo(typeof(AbilityType), "id", 0, true),
                new RecordFieldInfo(typeof(int), "value", 1, true),
            }, -430688702, () => new Ability(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return Value;
            }
            // An index other than 0 or 1 returns null instead of throwing.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)(int)Id;
                case 1: return (Number)Value;
            }
            return default;
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (AbilityType)value; break;
                case 1: Value = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Id is converted through int, matching GetNumber, which stores the enum as its
                // underlying int.
                case 0: Id = (AbilityType)(int)value; break;
                case 1: Value = (int)value; break;
            }
        }

        /// <summary>
        /// The identity comes only from Id, so two abilities of the same type but different Value
        /// share one identity.
        /// </summary>
        Identity IIdentifiable.Id => ToIdentityExtensions.ToIdentity(Id);
    }
}
