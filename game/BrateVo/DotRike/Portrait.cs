/*
 * Describes a portrait by integer id, a name and an array of facial types. Its three fields are
 * registered with TypeRepository at indexes 0 to 2, and only the id is exposed through the Number
 * accessors, since it is the one field flagged as numeric. IIdentifiable sees the id converted to
 * an Identity.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class Portrait : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public FacialType[] FacialTypes { get; set; }

        public Portrait(
            int id = 0,
            string name = null,
            FacialType[] facialTypes = null)
        {
            Id = id;
            Name = name;
            FacialTypes = facialTypes;
        }

        static Portrait()
        {
            TypeRepository.Register(
                typeof(Portrait),
                new ComplexTypeInfo(
                    typeof(Portrait),
                    new[]
                    {
                        new RecordFieldInfo(typeof(int), "id",0,true),
                        new RecordFieldInfo(typeof(string), "name",1,false),
                        new RecordFieldInfo(typeof(FacialType[]), "facial_types",2,false),
                    },
                    -1326550597,
                    () => new Portrait(),
                    null));
        }

        #region IRecordAccessor

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return Name;
                case 2: return FacialTypes;
                default: return null;
            }
        }

        /// <summary>
        /// Only index 0 is numeric; for name, facial types or an unknown index a default Number
        /// comes back.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return Id;
                default: return new Number();
            }
        }

        /// <summary>
        /// Unknown indexes are ignored; the reference casts accept null, while a null value at
        /// index 0 throws on unboxing.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: Name = (string)value; break;
                case 2: FacialTypes = (FacialType[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Name and facial types cannot be set from a Number, so only the id case exists.
                case 0: Id = value; break;
            }
        }
        #endregion

        Identity IIdentifiable.Id => Id.ToIdentity();
    }
}
