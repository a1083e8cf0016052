/*
 * Lets the serializer handle the PortraitAlignment enum as an int, with Right as the instance it
 * creates for any discriminator.
 */
using System.Runtime.CompilerServices;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.Drama
{
    public static class PortraitAlignmentExtensions
    {
        private static ref int AsInt(this ref PortraitAlignment x)
        {
            return ref global::System.Runtime.CompilerServices.Unsafe.As<PortraitAlignment, int>(ref x);
        }

        public struct Shapes : SActivator<PortraitAlignment>, SRead<PortraitAlignment>, SWrite<PortraitAlignment>
        {
            public PortraitAlignment CreateInstance(int discriminator) => PortraitAlignment.Right;

            public void Write(ref Formatter f, ref PortraitAlignment x, Indexes i = default) => f.Write((int)x);

            /// <summary>
            /// The int is cast straight to the enum with no range check, and the parser's success
            /// flag is returned.
            /// </summary>
            public bool Read(ref Parser p, ref PortraitAlignment x, Indexes i = default)
            {
                var b = p.Read(out int v);
                x = (PortraitAlignment)v;
                return b;
            }
        }
    }
}
