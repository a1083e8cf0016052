using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class BounceEasePse
    {
        public static void Write(this ref Formatter f, ref BounceEase x, Indexes i = default(Indexes)) => f.Write<BounceEase, BounceEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref BounceEase x, Indexes i = default(Indexes)) => p.Read<BounceEase, BounceEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref BounceEase[] x, Indexes i = default(Indexes)) => f.WriteArray<BounceEase, BounceEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref BounceEase[] x, Indexes i = default(Indexes)) => p.ReadArray<BounceEase, BounceEase.Shapes>(ref x, i);
    }
}
