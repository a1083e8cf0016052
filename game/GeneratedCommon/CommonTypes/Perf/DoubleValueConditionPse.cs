/*
 * Connects DoubleValueCondition to the generic serialization layer: Write overloads feed a
 * Formatter, Read overloads fill from a Parser, and all eight name DoubleValueCondition.Shapes as
 * the shape type. The four forms are a lone value, a Nullable, an array and an array of Nullables.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class DoubleValueConditionPse
	{
		/// <summary>
		/// Each Write is paired with a Read on the same generic arguments, so a change to one side
		/// of a pair should be made on the other as well.
		/// </summary>
		public static void Write(this ref Formatter f, ref DoubleValueCondition x, Indexes i = default) => f.Write<DoubleValueCondition, DoubleValueCondition.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref DoubleValueCondition x, Indexes i = default) => p.Read<DoubleValueCondition, DoubleValueCondition.Shapes>(ref x, i);
	
		public static void Write(this ref Formatter f, ref DoubleValueCondition? x, Indexes i = default) => f.WriteNullable<DoubleValueCondition, DoubleValueCondition.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref DoubleValueCondition? x, Indexes i = default) => p.ReadNullable<DoubleValueCondition, DoubleValueCondition.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref DoubleValueCondition[] x, Indexes i = default) => f.WriteArray<DoubleValueCondition, DoubleValueCondition.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref DoubleValueCondition[] x, Indexes i = default) => p.ReadArray<DoubleValueCondition, DoubleValueCondition.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref DoubleValueCondition?[] x, Indexes i = default) => f.WriteNullableArray<DoubleValueCondition, DoubleValueCondition.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref DoubleValueCondition?[] x, Indexes i = default) => p.ReadNullableArray<DoubleValueCondition, DoubleValueCondition.Shapes>(ref x, i);
	}
}
