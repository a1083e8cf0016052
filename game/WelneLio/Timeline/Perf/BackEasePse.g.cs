using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class BackEasePse
    {
        public static void Write(this ref Formatter f, ref BackEase x, Indexes i = default(Indexes)) => f.Write<BackEase, BackEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref BackEase x, Indexes i = default(Indexes)) => p.Read<BackEase, BackEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref BackEase[] x, Indexes i = default(Indexes)) => f.WriteArray<BackEase, BackEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref BackEase[] x, Indexes i = default(Indexes)) => p.ReadArray<BackEase, BackEase.Shapes>(ref x, i);
    }
}
