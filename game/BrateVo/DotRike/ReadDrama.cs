/*
 * Records that a drama has been read: its own id, the drama category, the drama id and the
 * character master id. All four fields are flagged numeric, so besides the boxed Get and Set they
 * are also readable and writable as Number, with the category enum converted through int. The
 * record exposes its id as an Identity for IIdentifiable.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class ReadDrama : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }

        public DramaCategory Category { get; set; }

        public int DramaId { get; set; }

        public int CharacterMasterId { get; set; }

        public ReadDrama(
            int id = 0,
            DramaCategory category = default,
            int dramaId = 0,
            int characterMasterId = 0)
        {
            Id = id;
            Category = category;
            DramaId = dramaId;
            CharacterMasterId = characterMasterId;
        }

        static ReadDrama()
        {
            TypeRepository.Register(
                typeof(ReadDrama),
                new ComplexTypeInfo(
                    typeof(ReadDrama),
                    new[]
                    {
                        new RecordFieldInfo(typeof(int), "id",0,true),
                        new RecordFieldInfo(typeof(DramaCategory), "category",1,true),
                        new RecordFieldInfo(typeof(int), "drama_id",2,true),
                        new RecordFieldInfo(typeof(int), "character_master_id",3,true),
                    },
                    -699477993,
                    () => new ReadDrama(),
                    null));
        }
        #region IRecordAccessor

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                // Get returns the enum boxed as DramaCategory, unlike GetNumber, which returns its
                // int value.
                case 1: return Category;
                case 2: return DramaId;
                case 3: return CharacterMasterId;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
                // The enum is cast to int first and then converted to Number; a category with
                // underlying value 3 yields a Number holding 3.
                case 1: return (int)Category;
                case 2: return DramaId;
                case 3: return CharacterMasterId;
                default: return new Number();
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                // Null or a value of an unrelated boxed type throws here.
                case 1: Category = (DramaCategory)value; break;
                case 2: DramaId = (int)value; break;
                case 3: CharacterMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = value; break;
                // The reverse of GetNumber: Number to int, then int to the enum, so an int with no
                // named DramaCategory member is still stored as is.
                case 1: Category = (DramaCategory)(int)value; break;
                case 2: DramaId = value; break;
                case 3: CharacterMasterId = value; break;
            }
        }
        #endregion

        Identity IIdentifiable.Id => Id.ToIdentity();
    }
}
