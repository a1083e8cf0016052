using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class QuadraticEasePse
    {
        public static void Write(this ref Formatter f, ref QuadraticEase x, Indexes i = default(Indexes)) => f.Write<QuadraticEase, QuadraticEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref QuadraticEase x, Indexes i = default(Indexes)) => p.Read<QuadraticEase, QuadraticEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref QuadraticEase[] x, Indexes i = default(Indexes)) => f.WriteArray<QuadraticEase, QuadraticEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref QuadraticEase[] x, Indexes i = default(Indexes)) => p.ReadArray<QuadraticEase, QuadraticEase.Shapes>(ref x, i);
    }
}
