/*
 * Holds one trap definition as a registered record with eight fields: identity, text, the skill it
 * triggers, two probabilities and an image name. The static constructor registers the layout and a
 * factory for an empty instance. The four accessor methods read and write properties by the same
 * indices, so positions must stay aligned. SkillId derives the skill's type from the referenced
 * Skill.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class TrapMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        /// <summary>
        /// Casts Skill.Id to SkillType and falls back to 0 when no skill is set.
        /// </summary>
        public SkillType SkillId => Skill != null ? (SkillType)Skill.Id : 0;

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public Skill Skill { get; set; }

        public int FireProbability { get; set; }

        public int FailureProbability { get; set; }

        public string ImageName { get; set; }

        public string Memo { get; set; }

        public TrapMaster(int id = 0, string name = null, string description = null, Skill skill = null, int fireProbability = 0, int failureProbability = 0, string imageName = null, string memo = null)
        {
            Id = id;
            Name = name;
            Description = description;
            Skill = skill;
            FireProbability = fireProbability;
            FailureProbability = failureProbability;
            ImageName = imageName;
            Memo = memo;
        }

        /// <summary>
        /// Indices 0 to 7 must match the switch cases below. The fields flagged true, id and the
        /// two probabilities, are the ones the Number accessors handle.
        /// </summary>
        static TrapMaster()
        {
            var fields = new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(string), "name", 1, false),
                new RecordFieldInfo(typeof(string), "description", 2, false),
                new RecordFieldInfo(typeof(Skill), "skill", 3, false),
                new RecordFieldInfo(typeof(int), "fire_probability", 4, true),
                new RecordFieldInfo(typeof(int), "failure_probability", 5, true),
                new RecordFieldInfo(typeof(string), "image_name", 6, false),
                new RecordFieldInfo(typeof(string), "memo", 7, false),
            };
            TypeRepository.Register(typeof(TrapMaster), new ComplexTypeInfo(typeof(TrapMaster), fields, 2014569335, () => new TrapMaster(0, null, null, null, 0, 0, null, null), null));
        }

        /// <summary>
        /// Returns null for unknown indices.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Id;
                case 1: return Name;
                case 2: return Description;
                case 3: return Skill;
                case 4: return FireProbability;
                case 5: return FailureProbability;
                case 6: return ImageName;
                case 7: return Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Only indices 0, 4 and 5 convert to Number; the text and skill fields give
        /// default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Id;
                case 4: return (Number)FireProbability;
                case 5: return (Number)FailureProbability;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Each cast unboxes, so value must carry the exact field type, for instance a boxed int
        /// for indices 0, 4 and 5. Unknown indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 1: Name = (string)value; break;
                case 2: Description = (string)value; break;
                case 3: Skill = (Skill)value; break;
                case 4: FireProbability = (int)value; break;
                case 5: FailureProbability = (int)value; break;
                case 6: ImageName = (string)value; break;
                case 7: Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Writes only the three int fields, and other indices leave the record unchanged.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Id = (int)value; break;
                case 4: FireProbability = (int)value; break;
                case 5: FailureProbability = (int)value; break;
            }
        }

        /// <summary>
        /// Exposes the int Id as an Identity through IIdentifiable.
        /// </summary>
        Identity IIdentifiable.Id => Id.ToIdentity();
    }
}
