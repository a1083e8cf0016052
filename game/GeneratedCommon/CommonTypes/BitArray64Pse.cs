/*
 * Extension overloads let a Formatter write and a Parser read BitArray64 values in four forms:
 * plain, nullable, array, and array of nullables. Each overload is a single call into the generic
 * routine for that form, with BitArray64.Shapes as the shape argument. When the caller gives no
 * Indexes, the default value is passed on.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes
{
namespace Perf
{
    public static class BitArray64Pse
    {
        public static void Write(this ref Formatter f, ref BitArray64 x, Indexes i = default) => f.Write<BitArray64, BitArray64.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref BitArray64 x, Indexes i = default) => p.Read<BitArray64, BitArray64.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref BitArray64? x, Indexes i = default) => f.WriteNullable<BitArray64, BitArray64.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref BitArray64? x, Indexes i = default) => p.ReadNullable<BitArray64, BitArray64.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref BitArray64[] x, Indexes i = default) => f.WriteArray<BitArray64, BitArray64.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref BitArray64[] x, Indexes i = default) => p.ReadArray<BitArray64, BitArray64.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref BitArray64?[] x, Indexes i = default) => f.WriteNullableArray<BitArray64, BitArray64.Shapes>(ref x, indexes: i);

        /// <summary>
        /// Each Read form forwards to the Parser counterpart of the Write form with the same
        /// argument type, so writes and reads are paired by form.
        /// </summary>
        public static bool Read(this ref Parser p, ref BitArray64?[] x, Indexes i = default) => p.ReadNullableArray<BitArray64, BitArray64.Shapes>(ref x, indexes: i);
    }
}
}
