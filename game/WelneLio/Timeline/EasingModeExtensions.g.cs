using System.Runtime.CompilerServices;
using GeneratedCommon.Perf.Serialization;

namespace WelneLio.Timeline
{
    public static class EasingModeExtensions
    {
        private static ref int AsInt(this ref EasingMode x) => ref Unsafe.As<EasingMode, int>(ref x);

        public struct Shapes : SActivator<EasingMode>, SRead<EasingMode>, SWrite<EasingMode>
        {
            public EasingMode CreateInstance(int discriminator) => EasingMode.EaseIn;
            public void Write(ref Formatter f, ref EasingMode x, Indexes i = default(Indexes)) => f.Write((int)x);
            public bool Read(ref Parser p, ref EasingMode x, Indexes i = default(Indexes)) { var pr = p.Read(out int t); x = (EasingMode)t; return pr; }
        }
    }
}
