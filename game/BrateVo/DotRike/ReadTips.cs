/*
 * Records that a tip has been read, keyed by its own id together with a dungeon id and a tips id.
 * All three are int fields flagged numeric and registered at indexes 0 to 2, and each accessor
 * pair covers the same three indexes. The id is also exposed to IIdentifiable as an Identity.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class ReadTips : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }

        public int DungeonId { get; set; }

        public int TipsId { get; set; }

        public ReadTips(
            int id = 0,
            int dungeonId = 0,
            int tipsId = 0)
        {
            Id = id;
            DungeonId = dungeonId;
            TipsId = tipsId;
        }

        static ReadTips()
        {
            TypeRepository.Register(
                typeof(ReadTips),
                new ComplexTypeInfo(
                    typeof(ReadTips),
                    new[]
                    {
                        new RecordFieldInfo(typeof(int), "id",0,true),
                        new RecordFieldInfo(typeof(int), "dungeon_id",1,true),
                        new RecordFieldInfo(typeof(int), "tips_id",2,true),
                    },
                    -797631407,
                    () => new ReadTips(),
                    null));
        }
        #region IRecordAccessor

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return DungeonId;
                case 2: return TipsId;
                // Indexes outside 0 to 2 give null here and a default Number in GetNumber.
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return DungeonId;
                case 2: return TipsId;
                default: return new Number();
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Each case unboxes to int, so a null value or a boxed non-int throws; unknown
                // indexes are ignored.
                case 0: Id = (int)value; break;
                case 1: DungeonId = (int)value; break;
                case 2: TipsId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Relies on Number converting implicitly to int.
                case 0: Id = value; break;
                case 1: DungeonId = value; break;
                case 2: TipsId = value; break;
            }
        }
        #endregion

        /// <summary>
        /// The Identity is built from Id on each read, so changing Id through Set or SetNumber
        /// changes the identity too.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();
    }
}
