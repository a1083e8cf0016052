/*
 * Gives the ActorAnimation enum a Shapes struct so the serializer can create, write and read it,
 * storing each value as a plain int.
 */
using System.Runtime.CompilerServices;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.Drama
{
    #pragma warning disable IDE0004
    #pragma warning disable IDE0011
    #pragma warning disable IDE0005
    #pragma warning disable CS1591

    public static class ActorAnimationExtensions
    {
        /// <summary>
        /// Reinterprets the enum's storage by reference as an int, so a write through the result
        /// changes x itself.
        /// </summary>
        private static ref int AsInt(this ref ActorAnimation x)
        {
            return ref Unsafe.As<ActorAnimation, int>(ref x);
        }

        public struct Shapes : SActivator<ActorAnimation>, SRead<ActorAnimation>, SWrite<ActorAnimation>
        {
            public ActorAnimation CreateInstance(int discriminator) => ActorAnimation.None;

            public void Write(ref Formatter f, ref ActorAnimation x, Indexes i = default) => f.Write((int)x);

            /// <summary>
            /// Any int that is read is cast as it is, including values that name no member, and x
            /// is assigned even when the read reports failure.
            /// </summary>
            public bool Read(ref Parser p, ref ActorAnimation x, Indexes i = default)
            {
                var b = p.Read(out int v);
                x = (ActorAnimation)v;
                return b;
            }
        }
    }

    #pragma warning restore CS1591
    #pragma warning restore IDE0005
    #pragma warning restore IDE0011
    #pragma warning restore IDE0004
}
