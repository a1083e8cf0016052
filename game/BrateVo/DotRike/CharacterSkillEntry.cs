/*
 * Holds a skill paired with an integer probability. Both fields are registered with TypeRepository
 * when the type is first initialized, so generic code can create instances through the registered
 * factory and read or write fields by index. Index 0 is the skill and index 1 is the probability;
 * only the probability can be reached through the Number accessors.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class CharacterSkillEntry : IRecordAccessor, IRecordNumberAccessor
    {
        public Skill Skill { get; set; }

        public int Probability { get; set; }

        public CharacterSkillEntry(Skill skill = null, int probability = 0)
        {
            Skill = skill;
            Probability = probability;
        }

        static CharacterSkillEntry()
        {
            // The indices registered here must match the switch cases below. The factory uses the
            // constructor defaults, so it creates an entry with a null skill and zero probability.
            TypeRepository.Register(typeof(CharacterSkillEntry), new ComplexTypeInfo(typeof(CharacterSkillEntry), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(Skill), "skill", 0, false),
                new RecordFieldInfo(typeof(int), "probability", 1, true),
            }, 407250727, () => new CharacterSkillEntry(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Skill;
                case 1:
                    return Probability;
            }
            // Any index other than 0 or 1 returns null instead of throwing.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 1:
                    return (Number)Probability;
            }
            // Index 0 holds a Skill rather than a number, so it gets default(Number), just like an
            // unknown index.
            return default(Number);
        }
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    Skill = (Skill)value;
                    break;
                case 1:
                    // Unboxing needs a boxed int, so null or a boxed long throws here; other
                    // indices are ignored without error.
                    Probability = (int)value;
                    break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 1:
                    Probability = (int)value;
                    break;
            }
        }
    }
}
