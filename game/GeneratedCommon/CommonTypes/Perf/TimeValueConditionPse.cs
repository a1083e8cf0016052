/*
 * Extension methods on ref Formatter and ref Parser for TimeValueCondition as a single value, a
 * nullable value, an array, or an array of nullables. Each form routes through
 * TimeValueCondition.Shapes. The nullable overloads compile only because TimeValueCondition is a
 * value type. The Read overloads return the parser's success flag.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf 
{
    public static class TimeValueConditionPse
    {
        public static void Write(this ref Formatter f, ref TimeValueCondition x, Indexes i = default) => f.Write<TimeValueCondition, TimeValueCondition.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref TimeValueCondition x, Indexes i = default) => p.Read<TimeValueCondition, TimeValueCondition.Shapes>(ref x, i);
        
        /// <summary>
        /// Nullable values go through WriteNullable and ReadNullable with the same shape.
        /// </summary>
        public static void Write(this ref Formatter f, ref TimeValueCondition? x, Indexes i = default) => f.WriteNullable<TimeValueCondition, TimeValueCondition.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref TimeValueCondition? x, Indexes i = default) => p.ReadNullable<TimeValueCondition, TimeValueCondition.Shapes>(ref x, i);

        public static void Write(this ref Formatter f, ref TimeValueCondition[] x, Indexes i = default) => f.WriteArray<TimeValueCondition, TimeValueCondition.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref TimeValueCondition[] x, Indexes i = default) => p.ReadArray<TimeValueCondition, TimeValueCondition.Shapes>(ref x, i);
        
        public static void Write(this ref Formatter f, ref TimeValueCondition?[] x, Indexes i = default) => f.WriteNullableArray<TimeValueCondition, TimeValueCondition.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref TimeValueCondition?[] x, Indexes i = default) => p.ReadNullableArray<TimeValueCondition, TimeValueCondition.Shapes>(ref x, i);
    }
}
