/*
 * Gives BitArray32 Formatter and Parser extension overloads in four forms: a single value, a
 * nullable value, an array, and an array of nullables. Every body is one forwarding call that
 * names BitArray32.Shapes as the shape type. The encoding itself therefore lives in that Shapes
 * type and in the generic Formatter and Parser routines.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes
{
namespace Perf
{
    public static class BitArray32Pse
    {
        public static void Write(this ref Formatter f, ref BitArray32 x, Indexes i = default) => f.Write<BitArray32, BitArray32.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref BitArray32 x, Indexes i = default) => p.Read<BitArray32, BitArray32.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref BitArray32? x, Indexes i = default) => f.WriteNullable<BitArray32, BitArray32.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref BitArray32? x, Indexes i = default) => p.ReadNullable<BitArray32, BitArray32.Shapes>(ref x, indexes: i);

        /// <summary>
        /// The array is passed by ref, which lets the matching Read overload assign the caller's
        /// array variable rather than only fill an existing array.
        /// </summary>
        public static void Write(this ref Formatter f, ref BitArray32[] x, Indexes i = default) => f.WriteArray<BitArray32, BitArray32.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref BitArray32[] x, Indexes i = default) => p.ReadArray<BitArray32, BitArray32.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref BitArray32?[] x, Indexes i = default) => f.WriteNullableArray<BitArray32, BitArray32.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref BitArray32?[] x, Indexes i = default) => p.ReadNullableArray<BitArray32, BitArray32.Shapes>(ref x, indexes: i);
    }
}
}
