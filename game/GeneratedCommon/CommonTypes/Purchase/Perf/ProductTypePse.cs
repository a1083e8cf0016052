/*
 * Adds Formatter.Write and Parser.Read overloads for ProductType as a plain value, a nullable, an
 * array and an array of nullables, so callers can write f.Write(ref x) for any of them. Each
 * overload only forwards to the matching generic Formatter or Parser method. It passes
 * ProductTypeExtensions.Shapes as the type argument that says how one element is created, written
 * and read. The Read overloads return the parser's success flag unchanged.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.CommonTypes.Purchase;

namespace GeneratedCommon.CommonTypes.Purchase.Perf
{
    public static class ProductTypePse
    {
        public static void Write(this ref Formatter f, ref ProductType x, Indexes i = default(Indexes)) {
            f.Write<ProductType, ProductTypeExtensions.Shapes>(ref x, i);
        }

        public static bool Read(this ref Parser p, ref ProductType x, Indexes i = default(Indexes)) {
            return p.Read<ProductType, ProductTypeExtensions.Shapes>(ref x, i);
        }

        public static void Write(this ref Formatter f, ref ProductType? x, Indexes i = default(Indexes)) {
            f.WriteNullable<ProductType, ProductTypeExtensions.Shapes>(ref x, i);
        }

        /// <summary>
        /// Null handling for the nullable and array forms belongs to the generic ReadNullable and
        /// WriteNullable family; these overloads add nothing of their own.
        /// </summary>
        public static bool Read(this ref Parser p, ref ProductType? x, Indexes i = default(Indexes)) {
            return p.ReadNullable<ProductType, ProductTypeExtensions.Shapes>(ref x, i);
        }

        public static void Write(this ref Formatter f, ref ProductType[] x, Indexes i = default(Indexes)) {
            f.WriteArray<ProductType, ProductTypeExtensions.Shapes>(ref x, i);
        }

        public static bool Read(this ref Parser p, ref ProductType[] x, Indexes i = default(Indexes)) {
            return p.ReadArray<ProductType, ProductTypeExtensions.Shapes>(ref x, i);
        }

        public static void Write(this ref Formatter f, ref ProductType?[] x, Indexes i = default(Indexes)) {
            f.WriteNullableArray<ProductType, ProductTypeExtensions.Shapes>(ref x, i);
        }

        public static bool Read(this ref Parser p, ref ProductType?[] x, Indexes i = default(Indexes)) {
            return p.ReadNullableArray<ProductType, ProductTypeExtensions.Shapes>(ref x, i);
        }
    }
}
