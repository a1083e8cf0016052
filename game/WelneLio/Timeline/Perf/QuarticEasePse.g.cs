using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class QuarticEasePse
    {
        public static void Write(this ref Formatter f, ref QuarticEase x, Indexes i = default(Indexes)) => f.Write<QuarticEase, QuarticEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref QuarticEase x, Indexes i = default(Indexes)) => p.Read<QuarticEase, QuarticEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref QuarticEase[] x, Indexes i = default(Indexes)) => f.WriteArray<QuarticEase, QuarticEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref QuarticEase[] x, Indexes i = default(Indexes)) => p.ReadArray<QuarticEase, QuarticEase.Shapes>(ref x, i);
    }
}
