/*
 * Makes every Id64 instantiation serializable through Formatter and Parser without a separate
 * class for each TAssociated. The generic methods close Id64 over the caller's TAssociated and
 * pass the matching Id64<TAssociated>.Shapes. Single, Nullable, array and Nullable-array forms are
 * covered.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class Id64Pse
	{
		/// <summary>
		/// TAssociated appears only in the parameter type, so it is inferred from the argument, and
		/// the generic routine receives it only inside Id64&lt;TAssociated&gt;.
		/// </summary>
		public static void Write<TAssociated>(this ref Formatter f, ref Id64<TAssociated> x, Indexes i = default) => f.Write<Id64<TAssociated>, Id64<TAssociated>.Shapes>(ref x, i);
		public static bool Read<TAssociated>(this ref Parser p, ref Id64<TAssociated> x, Indexes i = default) => p.Read<Id64<TAssociated>, Id64<TAssociated>.Shapes>(ref x, i);
	
		/// <summary>
		/// This Id64&lt;TAssociated&gt;? overload can sit beside the plain one only because Id64 is
		/// a struct.
		/// </summary>
		public static void Write<TAssociated>(this ref Formatter f, ref Id64<TAssociated>? x, Indexes i = default) => f.WriteNullable<Id64<TAssociated>, Id64<TAssociated>.Shapes>(ref x, i);
		public static bool Read<TAssociated>(this ref Parser p, ref Id64<TAssociated>? x, Indexes i = default) => p.ReadNullable<Id64<TAssociated>, Id64<TAssociated>.Shapes>(ref x, i);

		public static void Write<TAssociated>(this ref Formatter f, ref Id64<TAssociated>[] x, Indexes i = default) => f.WriteArray<Id64<TAssociated>, Id64<TAssociated>.Shapes>(ref x, i);
		public static bool Read<TAssociated>(this ref Parser p, ref Id64<TAssociated>[] x, Indexes i = default) => p.ReadArray<Id64<TAssociated>, Id64<TAssociated>.Shapes>(ref x, i);

		public static void Write<TAssociated>(this ref Formatter f, ref Id64<TAssociated>?[] x, Indexes i = default) => f.WriteNullableArray<Id64<TAssociated>, Id64<TAssociated>.Shapes>(ref x, i);
		public static bool Read<TAssociated>(this ref Parser p, ref Id64<TAssociated>?[] x, Indexes i = default) => p.ReadNullableArray<Id64<TAssociated>, Id64<TAssociated>.Shapes>(ref x, i);
	}
}
