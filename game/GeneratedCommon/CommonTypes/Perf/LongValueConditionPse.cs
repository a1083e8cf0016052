/*
 * Connects LongValueCondition to the generic Formatter and Parser routines for four forms of data:
 * a single value, a Nullable, an array and an array of Nullables, each using
 * LongValueCondition.Shapes.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class LongValueConditionPse
	{
		public static void Write(this ref Formatter f, ref LongValueCondition x, Indexes i = default) => f.Write<LongValueCondition, LongValueCondition.Shapes>(ref x, i);
		/// <summary>
		/// The bool result comes straight from the parser call; this wrapper adds no checks and
		/// changes nothing.
		/// </summary>
		public static bool Read(this ref Parser p, ref LongValueCondition x, Indexes i = default) => p.Read<LongValueCondition, LongValueCondition.Shapes>(ref x, i);
	
		public static void Write(this ref Formatter f, ref LongValueCondition? x, Indexes i = default) => f.WriteNullable<LongValueCondition, LongValueCondition.Shapes>(ref x, i);
		/// <summary>
		/// Because the LongValueCondition? overloads sit beside the plain ones, LongValueCondition
		/// is a value type and these overloads take Nullable&lt;LongValueCondition&gt;.
		/// </summary>
		public static bool Read(this ref Parser p, ref LongValueCondition? x, Indexes i = default) => p.ReadNullable<LongValueCondition, LongValueCondition.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref LongValueCondition[] x, Indexes i = default) => f.WriteArray<LongValueCondition, LongValueCondition.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref LongValueCondition[] x, Indexes i = default) => p.ReadArray<LongValueCondition, LongValueCondition.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref LongValueCondition?[] x, Indexes i = default) => f.WriteNullableArray<LongValueCondition, LongValueCondition.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref LongValueCondition?[] x, Indexes i = default) => p.ReadNullableArray<LongValueCondition, LongValueCondition.Shapes>(ref x, i);
	}
}
