/*
 * Lets Degree values, nullable Degrees and both array forms be written through Formatter and read
 * through Parser. Each method is a one-line forward to the generic routine with Degree.Shapes,
 * passing the optional Indexes on untouched.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class DegreePse
	{
		public static void Write(this ref Formatter f, ref Degree x, Indexes i = default) => f.Write<Degree, Degree.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref Degree x, Indexes i = default) => p.Read<Degree, Degree.Shapes>(ref x, i);
	
		public static void Write(this ref Formatter f, ref Degree? x, Indexes i = default) => f.WriteNullable<Degree, Degree.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref Degree? x, Indexes i = default) => p.ReadNullable<Degree, Degree.Shapes>(ref x, i);

		/// <summary>
		/// Arrays and arrays of nullable Degree use separate calls, since Degree[] and Degree?[]
		/// are distinct types.
		/// </summary>
		public static void Write(this ref Formatter f, ref Degree[] x, Indexes i = default) => f.WriteArray<Degree, Degree.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref Degree[] x, Indexes i = default) => p.ReadArray<Degree, Degree.Shapes>(ref x, i);

		public static void Write(this ref Formatter f, ref Degree?[] x, Indexes i = default) => f.WriteNullableArray<Degree, Degree.Shapes>(ref x, i);
		public static bool Read(this ref Parser p, ref Degree?[] x, Indexes i = default) => p.ReadNullableArray<Degree, Degree.Shapes>(ref x, i);
	}
}
