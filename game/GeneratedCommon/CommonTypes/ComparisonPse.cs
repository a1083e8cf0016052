using System;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes
{
namespace Perf
{
    /// <summary>
    /// Formatter and Parser extension overloads for Comparison in four forms: plain, nullable,
    /// array, and array of nullables. Unlike the other common types, the shape type here comes from
    /// ComparisonExtensions.Shapes rather than from a Shapes type nested in Comparison itself.
    /// Every overload is one forwarding call that passes the value by ref, with Indexes unchanged.
    /// </summary>
    public static class ComparisonPse
    {
        public static void Write(this ref Formatter f, ref Comparison x, Indexes i = default) => f.Write<Comparison, ComparisonExtensions.Shapes>(ref x, indexes: i);

        /// <summary>
        /// Returns whatever the generic Parser.Read reports after reading through
        /// ComparisonExtensions.Shapes.
        /// </summary>
        public static bool Read(this ref Parser p, ref Comparison x, Indexes i = default) => p.Read<Comparison, ComparisonExtensions.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref Comparison? x, Indexes i = default) => f.WriteNullable<Comparison, ComparisonExtensions.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref Comparison? x, Indexes i = default) => p.ReadNullable<Comparison, ComparisonExtensions.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref Comparison[] x, Indexes i = default) => f.WriteArray<Comparison, ComparisonExtensions.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref Comparison[] x, Indexes i = default) => p.ReadArray<Comparison, ComparisonExtensions.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref Comparison?[] x, Indexes i = default) => f.WriteNullableArray<Comparison, ComparisonExtensions.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref Comparison?[] x, Indexes i = default) => p.ReadNullableArray<Comparison, ComparisonExtensions.Shapes>(ref x, indexes: i);
    }
}
}
