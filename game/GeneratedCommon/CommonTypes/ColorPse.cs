/*
 * Formatter and Parser extension overloads for Color, covering a single value, a nullable value,
 * an array and an array of nullables. Each body is a single forwarding call to the generic
 * Formatter or Parser routine for that form, with Color.Shapes supplying the shape type and
 * Indexes passed along as given.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes
{
namespace Perf
{
    public static class ColorPse
    {
        public static void Write(this ref Formatter f, ref Color x, Indexes i = default) => f.Write<Color, Color.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref Color x, Indexes i = default) => p.Read<Color, Color.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref Color? x, Indexes i = default) => f.WriteNullable<Color, Color.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref Color? x, Indexes i = default) => p.ReadNullable<Color, Color.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref Color[] x, Indexes i = default) => f.WriteArray<Color, Color.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref Color[] x, Indexes i = default) => p.ReadArray<Color, Color.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref Color?[] x, Indexes i = default) => f.WriteNullableArray<Color, Color.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref Color?[] x, Indexes i = default) => p.ReadNullableArray<Color, Color.Shapes>(ref x, indexes: i);
    }
}
}
