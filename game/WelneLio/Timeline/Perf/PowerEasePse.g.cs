using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class PowerEasePse
    {
        public static void Write(this ref Formatter f, ref PowerEase x, Indexes i = default(Indexes)) => f.Write<PowerEase, PowerEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref PowerEase x, Indexes i = default(Indexes)) => p.Read<PowerEase, PowerEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref PowerEase[] x, Indexes i = default(Indexes)) => f.WriteArray<PowerEase, PowerEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref PowerEase[] x, Indexes i = default(Indexes)) => p.ReadArray<PowerEase, PowerEase.Shapes>(ref x, i);
    }
}
