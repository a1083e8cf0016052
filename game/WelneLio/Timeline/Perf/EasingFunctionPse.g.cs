using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class EasingFunctionPse
    {
        public static void Write(this ref Formatter f, ref EasingFunction x, Indexes i = default(Indexes)) => f.Write<EasingFunction, EasingFunction.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref EasingFunction x, Indexes i = default(Indexes)) => p.Read<EasingFunction, EasingFunction.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref EasingFunction[] x, Indexes i = default(Indexes)) => f.WriteArray<EasingFunction, EasingFunction.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref EasingFunction[] x, Indexes i = default(Indexes)) => p.ReadArray<EasingFunction, EasingFunction.Shapes>(ref x, i);
    }
}
