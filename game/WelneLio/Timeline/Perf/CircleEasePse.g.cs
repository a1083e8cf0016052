using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class CircleEasePse
    {
        public static void Write(this ref Formatter f, ref CircleEase x, Indexes i = default(Indexes)) => f.Write<CircleEase, CircleEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref CircleEase x, Indexes i = default(Indexes)) => p.Read<CircleEase, CircleEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref CircleEase[] x, Indexes i = default(Indexes)) => f.WriteArray<CircleEase, CircleEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref CircleEase[] x, Indexes i = default(Indexes)) => p.ReadArray<CircleEase, CircleEase.Shapes>(ref x, i);
    }
}
