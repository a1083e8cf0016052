/*
 * Adds Formatter and Parser extension overloads so that an Array<T>, a nullable Array<T>, an array
 * of Array<T> or an array of nullable ones can be written or read with one overloaded call. Each
 * overload passes its argument by ref to the generic routine for that form (plain, Nullable, Array
 * or NullableArray). Each names Array<T>.Shapes as the shape type and passes the optional Indexes
 * through unchanged.
 */
using System;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes
{
namespace Perf
{
    public static class ArrayPse
    {
        public static void Write<T>(this ref Formatter f, ref Array<T> x, Indexes i = default) => f.Write<Array<T>, Array<T>.Shapes>(ref x, indexes: i);

        /// <summary>
        /// Returns the bool reported by the Parser's generic Read; this overload adds no check of
        /// its own.
        /// </summary>
        public static bool Read<T>(this ref Parser p, ref Array<T> x, Indexes i = default) => p.Read<Array<T>, Array<T>.Shapes>(ref x, indexes: i);

        public static void Write<T>(this ref Formatter f, ref Array<T>? x, Indexes i = default) => f.WriteNullable<Array<T>, Array<T>.Shapes>(ref x, indexes: i);

        public static bool Read<T>(this ref Parser p, ref Array<T>? x, Indexes i = default) => p.ReadNullable<Array<T>, Array<T>.Shapes>(ref x, indexes: i);

        public static void Write<T>(this ref Formatter f, ref Array<T>[] x, Indexes i = default) => f.WriteArray<Array<T>, Array<T>.Shapes>(ref x, indexes: i);

        public static bool Read<T>(this ref Parser p, ref Array<T>[] x, Indexes i = default) => p.ReadArray<Array<T>, Array<T>.Shapes>(ref x, indexes: i);

        public static void Write<T>(this ref Formatter f, ref Array<T>?[] x, Indexes i = default) => f.WriteNullableArray<Array<T>, Array<T>.Shapes>(ref x, indexes: i);

        public static bool Read<T>(this ref Parser p, ref Array<T>?[] x, Indexes i = default) => p.ReadNullableArray<Array<T>, Array<T>.Shapes>(ref x, indexes: i);
    }
}
}
