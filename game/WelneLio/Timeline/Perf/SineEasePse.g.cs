using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class SineEasePse
    {
        public static void Write(this ref Formatter f, ref SineEase x, Indexes i = default(Indexes)) => f.Write<SineEase, SineEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref SineEase x, Indexes i = default(Indexes)) => p.Read<SineEase, SineEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref SineEase[] x, Indexes i = default(Indexes)) => f.WriteArray<SineEase, SineEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref SineEase[] x, Indexes i = default(Indexes)) => p.ReadArray<SineEase, SineEase.Shapes>(ref x, i);
    }
}
