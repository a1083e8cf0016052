using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class EasingModePse
    {
        public static void Write(this ref Formatter f, ref EasingMode x, Indexes i = default(Indexes)) => f.Write<EasingMode, EasingModeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref EasingMode x, Indexes i = default(Indexes)) => p.Read<EasingMode, EasingModeExtensions.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref EasingMode? x, Indexes i = default(Indexes)) => f.WriteNullable<EasingMode, EasingModeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref EasingMode? x, Indexes i = default(Indexes)) => p.ReadNullable<EasingMode, EasingModeExtensions.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref EasingMode[] x, Indexes i = default(Indexes)) => f.WriteArray<EasingMode, EasingModeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref EasingMode[] x, Indexes i = default(Indexes)) => p.ReadArray<EasingMode, EasingModeExtensions.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref EasingMode?[] x, Indexes i = default(Indexes)) => f.WriteNullableArray<EasingMode, EasingModeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref EasingMode?[] x, Indexes i = default(Indexes)) => p.ReadNullableArray<EasingMode, EasingModeExtensions.Shapes>(ref x, i);
    }
}
