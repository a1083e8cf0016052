/*
 * Forwards ElapsedTimeAlias values to the shared Formatter and Parser through four overload pairs,
 * each naming ElapsedTimeAlias.Shapes. Read returns the parser's bool, and Write returns nothing.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class ElapsedTimeAliasPse
	{
		public static void Write(this ref Formatter f, ref ElapsedTimeAlias x, Indexes i = default) => f.Write<ElapsedTimeAlias, ElapsedTimeAlias.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref ElapsedTimeAlias x, Indexes i = default) => p.Read<ElapsedTimeAlias, ElapsedTimeAlias.Shapes>(ref x, i);
	
		/// <summary>
		/// A ref argument must match the parameter type exactly, so these nullable overloads are
		/// chosen only when the caller's variable is declared ElapsedTimeAlias?. A plain
		/// ElapsedTimeAlias variable binds to the pair above.
		/// </summary>
		public static void Write(this ref Formatter f, ref ElapsedTimeAlias? x, Indexes i = default) => f.WriteNullable<ElapsedTimeAlias, ElapsedTimeAlias.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref ElapsedTimeAlias? x, Indexes i = default) => p.ReadNullable<ElapsedTimeAlias, ElapsedTimeAlias.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref ElapsedTimeAlias[] x, Indexes i = default) => f.WriteArray<ElapsedTimeAlias, ElapsedTimeAlias.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref ElapsedTimeAlias[] x, Indexes i = default) => p.ReadArray<ElapsedTimeAlias, ElapsedTimeAlias.Shapes>(ref x, i);

		/// <summary>
		/// For arrays the whole array variable is passed by ref, so Read can put a new array into
		/// the caller's variable.
		/// </summary>
		public static void Write(this ref Formatter f, ref ElapsedTimeAlias?[] x, Indexes i = default) => f.WriteNullableArray<ElapsedTimeAlias, ElapsedTimeAlias.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref ElapsedTimeAlias?[] x, Indexes i = default) => p.ReadNullableArray<ElapsedTimeAlias, ElapsedTimeAlias.Shapes>(ref x, i);
	}
}
