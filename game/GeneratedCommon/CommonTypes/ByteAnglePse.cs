/*
 * Formatter and Parser extension overloads for ByteAngle in four forms: plain value, nullable
 * value, array, and array of nullables. Every overload forwards by ref to the generic routine for
 * its form, naming ByteAngle.Shapes as the shape type and passing the Indexes argument unchanged.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes
{
namespace Perf
{
    public static class ByteAnglePse
    {
        public static void Write(this ref Formatter f, ref ByteAngle x, Indexes i = default) => f.Write<ByteAngle, ByteAngle.Shapes>(ref x, indexes: i);

        /// <summary>
        /// The bool result is exactly what the Parser's generic Read returns for ByteAngle.
        /// </summary>
        public static bool Read(this ref Parser p, ref ByteAngle x, Indexes i = default) => p.Read<ByteAngle, ByteAngle.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref ByteAngle? x, Indexes i = default) => f.WriteNullable<ByteAngle, ByteAngle.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref ByteAngle? x, Indexes i = default) => p.ReadNullable<ByteAngle, ByteAngle.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref ByteAngle[] x, Indexes i = default) => f.WriteArray<ByteAngle, ByteAngle.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref ByteAngle[] x, Indexes i = default) => p.ReadArray<ByteAngle, ByteAngle.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref ByteAngle?[] x, Indexes i = default) => f.WriteNullableArray<ByteAngle, ByteAngle.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref ByteAngle?[] x, Indexes i = default) => p.ReadNullableArray<ByteAngle, ByteAngle.Shapes>(ref x, indexes: i);
    }
}
}
