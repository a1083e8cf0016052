using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline.Perf
{
    public static class ElasticEasePse
    {
        public static void Write(this ref Formatter f, ref ElasticEase x, Indexes i = default(Indexes)) => f.Write<ElasticEase, ElasticEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ElasticEase x, Indexes i = default(Indexes)) => p.Read<ElasticEase, ElasticEase.Shapes>(ref x, i);
        public static void Write(this ref Formatter f, ref ElasticEase[] x, Indexes i = default(Indexes)) => f.WriteArray<ElasticEase, ElasticEase.Shapes>(ref x, i);
        public static bool Read(this ref Parser p, ref ElasticEase[] x, Indexes i = default(Indexes)) => p.ReadArray<ElasticEase, ElasticEase.Shapes>(ref x, i);
    }
}
