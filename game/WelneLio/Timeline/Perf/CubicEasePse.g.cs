using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class CubicEasePse
    {
        public static void Write(this ref Formatter f, ref CubicEase x, Indexes i = default(Indexes)) => f.Write<CubicEase, CubicEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref CubicEase x, Indexes i = default(Indexes)) => p.Read<CubicEase, CubicEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref CubicEase[] x, Indexes i = default(Indexes)) => f.WriteArray<CubicEase, CubicEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref CubicEase[] x, Indexes i = default(Indexes)) => p.ReadArray<CubicEase, CubicEase.Shapes>(ref x, i);
    }
}
