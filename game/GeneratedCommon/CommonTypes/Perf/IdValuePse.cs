/*
 * Serializes IdValue<TAssociated> in four forms: a lone value, a Nullable, an array and an array
 * of Nullables. Each Write is forwarded to the Formatter and each Read to the Parser, with the
 * IdValue<TAssociated>.Shapes of the same instantiation. No method here calls another, so the
 * order of writes and reads is left to the caller.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Perf
{ 
	public static class IdValuePse
	{
		public static void Write<TAssociated>(this ref Formatter f, ref IdValue<TAssociated> x, Indexes i = default) => f.Write<IdValue<TAssociated>, IdValue<TAssociated>.Shapes>(ref x, i);
		/// <summary>
		/// Both the parser and x are taken by ref, so the parser's changed state and the decoded
		/// IdValue both remain in the caller's variables after return.
		/// </summary>
		public static bool Read<TAssociated>(this ref Parser p, ref IdValue<TAssociated> x, Indexes i = default) => p.Read<IdValue<TAssociated>, IdValue<TAssociated>.Shapes>(ref x, i);
	
		public static void Write<TAssociated>(this ref Formatter f, ref IdValue<TAssociated>? x, Indexes i = default) => f.WriteNullable<IdValue<TAssociated>, IdValue<TAssociated>.Shapes>(ref x, i);
		public static bool Read<TAssociated>(this ref Parser p, ref IdValue<TAssociated>? x, Indexes i = default) => p.ReadNullable<IdValue<TAssociated>, IdValue<TAssociated>.Shapes>(ref x, i);

		public static void Write<TAssociated>(this ref Formatter f, ref IdValue<TAssociated>[] x, Indexes i = default) => f.WriteArray<IdValue<TAssociated>, IdValue<TAssociated>.Shapes>(ref x, i);
		public static bool Read<TAssociated>(this ref Parser p, ref IdValue<TAssociated>[] x, Indexes i = default) => p.ReadArray<IdValue<TAssociated>, IdValue<TAssociated>.Shapes>(ref x, i);

		public static void Write<TAssociated>(this ref Formatter f, ref IdValue<TAssociated>?[] x, Indexes i = default) => f.WriteNullableArray<IdValue<TAssociated>, IdValue<TAssociated>.Shapes>(ref x, i);
		public static bool Read<TAssociated>(this ref Parser p, ref IdValue<TAssociated>?[] x, Indexes i = default) => p.ReadNullableArray<IdValue<TAssociated>, IdValue<TAssociated>.Shapes>(ref x, i);
	}
}
