/*
 * Gives Formatter and Parser extension overloads for SpriteEffects in four forms: a single value,
 * a nullable, an array and an array of nullables. Each overload forwards to a generic helper that
 * takes SpriteEffectsExtensions.Shapes as the type that creates, writes and reads one value.
 */
using System;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.Drama.Perf
{
    public static class SpriteEffectsPse
    {
        /// <summary>
        /// The shapes travel as a type argument, not an instance, so no Shapes value is built here.
        /// </summary>
        public static void Write(this ref Formatter f, ref SpriteEffects x, Indexes i = default) =>
            f.Write<SpriteEffects, SpriteEffectsExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref SpriteEffects x, Indexes i = default) =>
            p.Read<SpriteEffects, SpriteEffectsExtensions.Shapes>(ref x, i);


        public static void Write(this ref Formatter f, ref Nullable<SpriteEffects> x, Indexes i = default) =>
            f.WriteNullable<SpriteEffects, SpriteEffectsExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref Nullable<SpriteEffects> x, Indexes i = default) =>
            p.ReadNullable<SpriteEffects, SpriteEffectsExtensions.Shapes>(ref x, i);


        /// <summary>
        /// Both the Formatter and the array are passed by ref, so a call can move the caller's
        /// formatter or parser on and can replace the caller's array reference.
        /// </summary>
        public static void Write(this ref Formatter f, ref SpriteEffects[] x, Indexes i = default) =>
            f.WriteArray<SpriteEffects, SpriteEffectsExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref SpriteEffects[] x, Indexes i = default) =>
            p.ReadArray<SpriteEffects, SpriteEffectsExtensions.Shapes>(ref x, i);


        public static void Write(this ref Formatter f, ref Nullable<SpriteEffects>[] x, Indexes i = default) =>
            f.WriteNullableArray<SpriteEffects, SpriteEffectsExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref Nullable<SpriteEffects>[] x, Indexes i = default) =>
            p.ReadNullableArray<SpriteEffects, SpriteEffectsExtensions.Shapes>(ref x, i);
    }
}
