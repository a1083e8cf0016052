/*
 * Holds extension overloads for two types: Map<TKey, TValue> and, further down, AngleAlias. Map
 * gets only plain and array forms, with no nullable overloads, and each forwards to the generic
 * Formatter or Parser routine with Map<TKey, TValue>.Shapes as the shape type. AngleAlias gets all
 * four forms, each forwarding in the same way with AngleAlias.Shapes.
 */
using System;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes
{
namespace Perf
{
    public static class MapPse
    {
        /// <summary>
        /// Every Map overload requires TKey to be a struct implementing IEquatable&lt;TKey&gt;, so
        /// only value-type keys with their own equality can be passed through these calls.
        /// </summary>
        public static void Write<TKey, TValue>(this ref Formatter f, ref Map<TKey, TValue> x, Indexes i = default) where TKey : struct, IEquatable<TKey> => f.Write<Map<TKey, TValue>, Map<TKey, TValue>.Shapes>(ref x, indexes: i);

        public static bool Read<TKey, TValue>(this ref Parser p, ref Map<TKey, TValue> x, Indexes i = default) where TKey : struct, IEquatable<TKey> => p.Read<Map<TKey, TValue>, Map<TKey, TValue>.Shapes>(ref x, indexes: i);

        /// <summary>
        /// The array form passes the array variable by ref, so the Read overload below can assign
        /// it.
        /// </summary>
        public static void Write<TKey, TValue>(this ref Formatter f, ref Map<TKey, TValue>[] x, Indexes i = default) where TKey : struct, IEquatable<TKey> => f.WriteArray<Map<TKey, TValue>, Map<TKey, TValue>.Shapes>(ref x, indexes: i);

        public static bool Read<TKey, TValue>(this ref Parser p, ref Map<TKey, TValue>[] x, Indexes i = default) where TKey : struct, IEquatable<TKey> => p.ReadArray<Map<TKey, TValue>, Map<TKey, TValue>.Shapes>(ref x, indexes: i);
    }
}
}

namespace GeneratedCommon.CommonTypes
{
namespace Perf
{
    /// <summary>
    /// AngleAlias overloads cover plain, nullable, array and array-of-nullable forms, each
    /// forwarding by ref with AngleAlias.Shapes and the caller's Indexes.
    /// </summary>
    public static class AngleAliasPse
    {
        public static void Write(this ref Formatter f, ref AngleAlias x, Indexes i = default) => f.Write<AngleAlias, AngleAlias.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref AngleAlias x, Indexes i = default) => p.Read<AngleAlias, AngleAlias.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref AngleAlias? x, Indexes i = default) => f.WriteNullable<AngleAlias, AngleAlias.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref AngleAlias? x, Indexes i = default) => p.ReadNullable<AngleAlias, AngleAlias.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref AngleAlias[] x, Indexes i = default) => f.WriteArray<AngleAlias, AngleAlias.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref AngleAlias[] x, Indexes i = default) => p.ReadArray<AngleAlias, AngleAlias.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref AngleAlias?[] x, Indexes i = default) => f.WriteNullableArray<AngleAlias, AngleAlias.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref AngleAlias?[] x, Indexes i = default) => p.ReadNullableArray<AngleAlias, AngleAlias.Shapes>(ref x, indexes: i);
    }
}
}
