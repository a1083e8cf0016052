using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class EasingFunctionTypePse
    {
        public static void Write(this ref Formatter f, ref EasingFunctionType x, Indexes i = default(Indexes)) => f.Write<EasingFunctionType, EasingFunctionTypeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref EasingFunctionType x, Indexes i = default(Indexes)) => p.Read<EasingFunctionType, EasingFunctionTypeExtensions.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref EasingFunctionType? x, Indexes i = default(Indexes)) => f.WriteNullable<EasingFunctionType, EasingFunctionTypeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref EasingFunctionType? x, Indexes i = default(Indexes)) => p.ReadNullable<EasingFunctionType, EasingFunctionTypeExtensions.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref EasingFunctionType[] x, Indexes i = default(Indexes)) => f.WriteArray<EasingFunctionType, EasingFunctionTypeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref EasingFunctionType[] x, Indexes i = default(Indexes)) => p.ReadArray<EasingFunctionType, EasingFunctionTypeExtensions.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref EasingFunctionType?[] x, Indexes i = default(Indexes)) => f.WriteNullableArray<EasingFunctionType, EasingFunctionTypeExtensions.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref EasingFunctionType?[] x, Indexes i = default(Indexes)) => p.ReadNullableArray<EasingFunctionType, EasingFunctionTypeExtensions.Shapes>(ref x, i);
    }
}
