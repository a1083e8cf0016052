/*
 * Gives IntValueCondition the standard set of four Write/Read pairs over Formatter and Parser.
 * Each delegates to the generic routine for its form with IntValueCondition.Shapes, and each read
 * returns the parser's bool.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class IntValueConditionPse
	{
		/// <summary>
		/// Formatter is a struct taken by ref, so whatever the generic Write changes in it stays
		/// with the caller's formatter for the next write.
		/// </summary>
		public static void Write(this ref Formatter f, ref IntValueCondition x, Indexes i = default) => f.Write<IntValueCondition, IntValueCondition.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref IntValueCondition x, Indexes i = default) => p.Read<IntValueCondition, IntValueCondition.Shapes>(ref x, i);
	
		public static void Write(this ref Formatter f, ref IntValueCondition? x, Indexes i = default) => f.WriteNullable<IntValueCondition, IntValueCondition.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref IntValueCondition? x, Indexes i = default) => p.ReadNullable<IntValueCondition, IntValueCondition.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref IntValueCondition[] x, Indexes i = default) => f.WriteArray<IntValueCondition, IntValueCondition.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref IntValueCondition[] x, Indexes i = default) => p.ReadArray<IntValueCondition, IntValueCondition.Shapes>(ref x, i);

		/// <summary>
		/// Arrays whose elements may be null go through WriteNullableArray and ReadNullableArray
		/// rather than the plain array calls.
		/// </summary>
		public static void Write(this ref Formatter f, ref IntValueCondition?[] x, Indexes i = default) => f.WriteNullableArray<IntValueCondition, IntValueCondition.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref IntValueCondition?[] x, Indexes i = default) => p.ReadNullableArray<IntValueCondition, IntValueCondition.Shapes>(ref x, i);
	}
}
