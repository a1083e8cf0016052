/*
 * Adds Formatter.Write and Parser.Read overloads for StoreType as a plain value, a nullable, an
 * array and an array of nullables. Each forwards to the generic Formatter or Parser method with
 * StoreTypeExtensions.Shapes, which moves one StoreType as its int value. The Read overloads pass
 * the parser's result back unchanged.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.CommonTypes.Purchase;

namespace GeneratedCommon.CommonTypes.Purchase.Perf
{
    public static class StoreTypePse
    {
        public static void Write(this ref Formatter f, ref StoreType x, Indexes i = default(Indexes)) {
            f.Write<StoreType, StoreTypeExtensions.Shapes>(ref x, i);
        }

        public static bool Read(this ref Parser p, ref StoreType x, Indexes i = default(Indexes)) {
            return p.Read<StoreType, StoreTypeExtensions.Shapes>(ref x, i);
        }

        public static void Write(this ref Formatter f, ref StoreType? x, Indexes i = default(Indexes)) {
            f.WriteNullable<StoreType, StoreTypeExtensions.Shapes>(ref x, i);
        }

        public static bool Read(this ref Parser p, ref StoreType? x, Indexes i = default(Indexes)) {
            return p.ReadNullable<StoreType, StoreTypeExtensions.Shapes>(ref x, i);
        }

        public static void Write(this ref Formatter f, ref StoreType[] x, Indexes i = default(Indexes)) {
            f.WriteArray<StoreType, StoreTypeExtensions.Shapes>(ref x, i);
        }

        public static bool Read(this ref Parser p, ref StoreType[] x, Indexes i = default(Indexes)) {
            return p.ReadArray<StoreType, StoreTypeExtensions.Shapes>(ref x, i);
        }

        /// <summary>
        /// In a StoreType?[] any element may be null; how those nulls are marked on the wire is
        /// decided by WriteNullableArray, and ReadNullableArray must read it back.
        /// </summary>
        public static void Write(this ref Formatter f, ref StoreType?[] x, Indexes i = default(Indexes)) {
            f.WriteNullableArray<StoreType, StoreTypeExtensions.Shapes>(ref x, i);
        }

        public static bool Read(this ref Parser p, ref StoreType?[] x, Indexes i = default(Indexes)) {
            return p.ReadNullableArray<StoreType, StoreTypeExtensions.Shapes>(ref x, i);
        }
    }
}
