/*
 * Records a floor number and the player level at the start of that floor. Both are registered with
 * TypeRepository when the type is first initialized, so generic code can construct a Checkpoint
 * through the factory and access both integers by index, either boxed or as Number values. Index 0
 * is the floor number and index 1 is the starting level in all four accessors.
 */
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class Checkpoint : IRecordAccessor, IRecordNumberAccessor
    {
        public int FloorNumber { get; set; }

        public int StartPlayerLevel { get; set; }

        public Checkpoint(int floorNumber = 0, int startPlayerLevel = 0)
        {
            FloorNumber = floorNumber;
            StartPlayerLevel = startPlayerLevel;
        }

        static Checkpoint()
        {
            // These indices must stay in step with every switch below. The factory uses the
            // constructor defaults, so a new instance starts with both values at zero.
            TypeRepository.Register(typeof(Checkpoint), new ComplexTypeInfo(typeof(Checkpoint), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "floor_number", 0, true),
                new RecordFieldInfo(typeof(int), "start_player_level", 1, true),
            }, 1818062196, () => new Checkpoint(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return FloorNumber;
                case 1:
                    return StartPlayerLevel;
            }
            // Any other index returns null here, while GetNumber returns default(Number) for the
            // same index.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0:
                    return (Number)FloorNumber;
                case 1:
                    return (Number)StartPlayerLevel;
            }
            return default(Number);
        }
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    FloorNumber = (int)value;
                    break;
                case 1:
                    // The value must be a boxed int, so passing null or a boxed long throws on
                    // unboxing. An index other than 0 or 1 changes nothing.
                    StartPlayerLevel = (int)value;
                    break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    // Both fields are ints, so each index converts the Number explicitly, with no
                    // object unboxing involved.
                    FloorNumber = (int)value;
                    break;
                case 1:
                    StartPlayerLevel = (int)value;
                    break;
            }
        }
    }
}
