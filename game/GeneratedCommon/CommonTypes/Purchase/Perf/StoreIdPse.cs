/*
 * Gives Formatter and Parser overloads for a single StoreId and for a StoreId array, each
 * forwarding to the generic method with StoreId.Shapes, which writes through WriteClass and reads
 * through ReadClass. There are no nullable forms, since StoreId is a reference type.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.CommonTypes.Purchase;

namespace GeneratedCommon.CommonTypes.Purchase.Perf
{
    public static class StoreIdPse
    {
        public static void Write(this ref Formatter f, ref StoreId x, Indexes i = default(Indexes)) {
            f.Write<StoreId, StoreId.Shapes>(ref x, i);
        }

        public static bool Read(this ref Parser p, ref StoreId x, Indexes i = default(Indexes)) {
            return p.Read<StoreId, StoreId.Shapes>(ref x, i);
        }

        public static void Write(this ref Formatter f, ref StoreId[] x, Indexes i = default(Indexes)) {
            f.WriteArray<StoreId, StoreId.Shapes>(ref x, i);
        }

        public static bool Read(this ref Parser p, ref StoreId[] x, Indexes i = default(Indexes)) {
            return p.ReadArray<StoreId, StoreId.Shapes>(ref x, i);
        }
    }
}
