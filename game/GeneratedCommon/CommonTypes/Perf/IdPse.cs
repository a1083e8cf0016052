/*
 * Does for Id<TAssociated> what the other classes here do for fixed types. Single values,
 * Nullables, arrays and arrays of Nullables go to the generic Formatter and Parser routines, each
 * paired with Id<TAssociated>.Shapes for the same TAssociated.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class IdPse
	{
		/// <summary>
		/// Each closed Id&lt;TAssociated&gt; has its own nested Shapes type, so the shape argument
		/// changes with TAssociated just as the value type does.
		/// </summary>
		public static void Write<TAssociated>(this ref Formatter f, ref Id<TAssociated> x, Indexes i = default) => f.Write<Id<TAssociated>, Id<TAssociated>.Shapes>(ref x, i);
		public static bool Read<TAssociated>(this ref Parser p, ref Id<TAssociated> x, Indexes i = default) => p.Read<Id<TAssociated>, Id<TAssociated>.Shapes>(ref x, i);
	
		public static void Write<TAssociated>(this ref Formatter f, ref Id<TAssociated>? x, Indexes i = default) => f.WriteNullable<Id<TAssociated>, Id<TAssociated>.Shapes>(ref x, i);
		public static bool Read<TAssociated>(this ref Parser p, ref Id<TAssociated>? x, Indexes i = default) => p.ReadNullable<Id<TAssociated>, Id<TAssociated>.Shapes>(ref x, i);

		public static void Write<TAssociated>(this ref Formatter f, ref Id<TAssociated>[] x, Indexes i = default) => f.WriteArray<Id<TAssociated>, Id<TAssociated>.Shapes>(ref x, i);
		/// <summary>
		/// ReadArray receives the caller's array by ref and may leave a different array in it.
		/// </summary>
		public static bool Read<TAssociated>(this ref Parser p, ref Id<TAssociated>[] x, Indexes i = default) => p.ReadArray<Id<TAssociated>, Id<TAssociated>.Shapes>(ref x, i);

		public static void Write<TAssociated>(this ref Formatter f, ref Id<TAssociated>?[] x, Indexes i = default) => f.WriteNullableArray<Id<TAssociated>, Id<TAssociated>.Shapes>(ref x, i);
		public static bool Read<TAssociated>(this ref Parser p, ref Id<TAssociated>?[] x, Indexes i = default) => p.ReadNullableArray<Id<TAssociated>, Id<TAssociated>.Shapes>(ref x, i);
	}
}
