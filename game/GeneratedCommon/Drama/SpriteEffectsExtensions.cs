/*
 * Tests flip flags on a nullable SpriteEffects and serializes the enum as a plain int through the
 * Formatter and Parser shapes.
 */
using System.Runtime.CompilerServices;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.Drama
{
    public static class SpriteEffectsExtensions
    {
        /// <summary>
        /// A null value counts as not flipped; otherwise the flag bit is masked.
        /// </summary>
        public static bool IsFlipHorizontally(this SpriteEffects? effets) => effets != null && (effets & SpriteEffects.FlipHorizontally) != 0;
        public static bool IsFlipVertically(this SpriteEffects? effets) => effets != null && (effets & SpriteEffects.FlipVertically) != 0;

        private static ref int AsInt(this ref SpriteEffects x) => ref Unsafe.As<SpriteEffects, int>(ref x);

        public struct Shapes : SActivator<SpriteEffects>, SRead<SpriteEffects>, SWrite<SpriteEffects>
        {
            /// <summary>
            /// Ignores the discriminator and yields the zero value.
            /// </summary>
            public SpriteEffects CreateInstance(int discriminator) => default;
            public void Write(ref Formatter f, ref SpriteEffects x, Indexes i = default(Indexes)) => f.Write((int)x);
            /// <summary>
            /// Assigns x from the parsed int even when the parser reports failure.
            /// </summary>
            public bool Read(ref Parser p, ref SpriteEffects x, Indexes i = default(Indexes)) { var pr = p.Read(out int t); x = (SpriteEffects)t; return pr; }
        }
    }
}
