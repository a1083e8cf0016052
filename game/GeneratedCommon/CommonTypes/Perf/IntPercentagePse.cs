/*
 * Lets IntPercentage values travel through Formatter and Parser as a single value, a Nullable, an
 * array or an array of Nullables. Each method forwards to the generic routine with
 * IntPercentage.Shapes.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class IntPercentagePse
	{
		/// <summary>
		/// The Indexes argument takes its default when omitted and is forwarded unchanged.
		/// </summary>
		public static void Write(this ref Formatter f, ref IntPercentage x, Indexes i = default) => f.Write<IntPercentage, IntPercentage.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref IntPercentage x, Indexes i = default) => p.Read<IntPercentage, IntPercentage.Shapes>(ref x, i);
	
		/// <summary>
		/// Declaring the variable as IntPercentage? is what selects this pair, since a ref argument
		/// cannot convert between IntPercentage and its Nullable form.
		/// </summary>
		public static void Write(this ref Formatter f, ref IntPercentage? x, Indexes i = default) => f.WriteNullable<IntPercentage, IntPercentage.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref IntPercentage? x, Indexes i = default) => p.ReadNullable<IntPercentage, IntPercentage.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref IntPercentage[] x, Indexes i = default) => f.WriteArray<IntPercentage, IntPercentage.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref IntPercentage[] x, Indexes i = default) => p.ReadArray<IntPercentage, IntPercentage.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref IntPercentage?[] x, Indexes i = default) => f.WriteNullableArray<IntPercentage, IntPercentage.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref IntPercentage?[] x, Indexes i = default) => p.ReadNullableArray<IntPercentage, IntPercentage.Shapes>(ref x, i);
	}
}
