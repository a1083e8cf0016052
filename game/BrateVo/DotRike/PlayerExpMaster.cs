/*
 * Holds one row of player experience data: an id, a level, an attack base value, an experience
 * amount and a free-text memo. The static constructor registers the five fields with
 * TypeRepository by index, and the paired accessors read and write those same indexes, as boxed
 * objects in IRecordAccessor and as Number in IRecordNumberAccessor. The row also exposes its
 * integer Id as an Identity for IIdentifiable.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class PlayerExpMaster: IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }
        public int Level { get; set; }
        public int AttackBaseValue { get; set; }
        public int Exp { get; set; }
        public string Memo { get; set; }

        public PlayerExpMaster(
            int id = 0,
            int level = 0,
            int attackBaseValue = 0,
            int exp = 0,
            string memo = null)
        {
            Id = id;
            Level = level;
            AttackBaseValue = attackBaseValue;
            Exp = exp;
            Memo = memo;
        }

        static PlayerExpMaster()
        {
            // The true flag is set on the four int fields, the same four (indexes 0 to 3) that
            // GetNumber and SetNumber handle; memo at index 4 is reachable only through Get and
            // Set.
            TypeRepository.Register(
                typeof(PlayerExpMaster),
                new ComplexTypeInfo(
                    typeof(PlayerExpMaster),
                    new[]
                    {
                        new RecordFieldInfo(typeof(int), "id",0,true),
                        new RecordFieldInfo(typeof(int), "level",1,true),
                        new RecordFieldInfo(typeof(int), "attack_base_value",2,true),
                        new RecordFieldInfo(typeof(int), "exp",3,true),
                        new RecordFieldInfo(typeof(string), "memo",4,false),
                    },
                    1803125805,
                    () => new PlayerExpMaster(),
                    null));
        }
        #region IRecordAccessor

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return Level;
                case 2: return AttackBaseValue;
                case 3: return Exp;
                case 4: return Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Each int property converts to Number implicitly; index 4 (memo) and any unknown index
        /// give a default Number.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return Level;
                case 2: return AttackBaseValue;
                case 3: return Exp;
                default: return new Number();
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing needs a boxed int: a null value throws NullReferenceException and a
                // boxed value of another type throws InvalidCastException.
                case 0: Id = (int)value; break;
                case 1: Level = (int)value; break;
                case 2: AttackBaseValue = (int)value; break;
                case 3: Exp = (int)value; break;
                case 4: Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Number converts back to int implicitly; index 4 is not numeric and is ignored
                // here, as is any unknown index.
                case 0: Id = value; break;
                case 1: Level = value; break;
                case 2: AttackBaseValue = value; break;
                case 3: Exp = value; break;
            }
        }
        #endregion

        /// <summary>
        /// Explicit implementation, so the Identity is seen only through an IIdentifiable
        /// reference; on the class itself Id stays an int.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();
    }
}
