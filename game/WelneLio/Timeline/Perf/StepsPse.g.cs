using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class StepsPse
    {
        public static void Write(this ref Formatter f, ref Steps x, Indexes i = default(Indexes)) => f.Write<Steps, Steps.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref Steps x, Indexes i = default(Indexes)) => p.Read<Steps, Steps.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref Steps[] x, Indexes i = default(Indexes)) => f.WriteArray<Steps, Steps.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref Steps[] x, Indexes i = default(Indexes)) => p.ReadArray<Steps, Steps.Shapes>(ref x, i);
    }
}
