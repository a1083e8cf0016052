using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class QuinticEasePse
    {
        public static void Write(this ref Formatter f, ref QuinticEase x, Indexes i = default(Indexes)) => f.Write<QuinticEase, QuinticEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref QuinticEase x, Indexes i = default(Indexes)) => p.Read<QuinticEase, QuinticEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref QuinticEase[] x, Indexes i = default(Indexes)) => f.WriteArray<QuinticEase, QuinticEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref QuinticEase[] x, Indexes i = default(Indexes)) => p.ReadArray<QuinticEase, QuinticEase.Shapes>(ref x, i);
    }
}
