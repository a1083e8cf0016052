/*
 * Maps DayOfWeekAlias onto the generic Formatter and Parser routines in single, Nullable, array
 * and Nullable-array forms. Unlike the other types here, the shape argument is
 * DayOfWeekAliasExtensions.Shapes, not a type nested in DayOfWeekAlias, so changes to how this
 * type is shaped belong in that class.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class DayOfWeekAliasPse
	{
		public static void Write(this ref Formatter f, ref DayOfWeekAlias x, Indexes i = default) => f.Write<DayOfWeekAlias, DayOfWeekAliasExtensions.Shapes>(ref x, i);
		/// <summary>
		/// x is taken by ref so the parser can store the decoded value directly in the caller's
		/// variable; the bool from the parser call is returned unchanged.
		/// </summary>
		public static bool Read(this ref Parser p, ref DayOfWeekAlias x, Indexes i = default) => p.Read<DayOfWeekAlias, DayOfWeekAliasExtensions.Shapes>(ref x, i);
	
		public static void Write(this ref Formatter f, ref DayOfWeekAlias? x, Indexes i = default) => f.WriteNullable<DayOfWeekAlias, DayOfWeekAliasExtensions.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref DayOfWeekAlias? x, Indexes i = default) => p.ReadNullable<DayOfWeekAlias, DayOfWeekAliasExtensions.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref DayOfWeekAlias[] x, Indexes i = default) => f.WriteArray<DayOfWeekAlias, DayOfWeekAliasExtensions.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref DayOfWeekAlias[] x, Indexes i = default) => p.ReadArray<DayOfWeekAlias, DayOfWeekAliasExtensions.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref DayOfWeekAlias?[] x, Indexes i = default) => f.WriteNullableArray<DayOfWeekAlias, DayOfWeekAliasExtensions.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref DayOfWeekAlias?[] x, Indexes i = default) => p.ReadNullableArray<DayOfWeekAlias, DayOfWeekAliasExtensions.Shapes>(ref x, i);
	}
}
