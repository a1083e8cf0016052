/*
 * Bridges Date to the shared Formatter and Parser: each Write/Read pair hands the value to the
 * matching generic routine with Date.Shapes, for a single value, a Nullable, an array and an array
 * of Nullables. Because the Date and Date? overloads coexist, Date must be a value type.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class DatePse
	{
		/// <summary>
		/// Formatter is passed by ref, so the delegated call updates the caller's formatter rather
		/// than a copy.
		/// </summary>
		public static void Write(this ref Formatter f, ref Date x, Indexes i = default) => f.Write<Date, Date.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref Date x, Indexes i = default) => p.Read<Date, Date.Shapes>(ref x, i);
	
		public static void Write(this ref Formatter f, ref Date? x, Indexes i = default) => f.WriteNullable<Date, Date.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref Date? x, Indexes i = default) => p.ReadNullable<Date, Date.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref Date[] x, Indexes i = default) => f.WriteArray<Date, Date.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref Date[] x, Indexes i = default) => p.ReadArray<Date, Date.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref Date?[] x, Indexes i = default) => f.WriteNullableArray<Date, Date.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref Date?[] x, Indexes i = default) => p.ReadNullableArray<Date, Date.Shapes>(ref x, i);
	}
}
