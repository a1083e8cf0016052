using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class ExponentialEasePse
    {
        public static void Write(this ref Formatter f, ref ExponentialEase x, Indexes i = default(Indexes)) => f.Write<ExponentialEase, ExponentialEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ExponentialEase x, Indexes i = default(Indexes)) => p.Read<ExponentialEase, ExponentialEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref ExponentialEase[] x, Indexes i = default(Indexes)) => f.WriteArray<ExponentialEase, ExponentialEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ExponentialEase[] x, Indexes i = default(Indexes)) => p.ReadArray<ExponentialEase, ExponentialEase.Shapes>(ref x, i);
    }
}
