/*
 * Adds Formatter and Parser extension overloads for ActorAnimation in four forms: a single value,
 * a nullable, an array and an array of nullables. Each overload hands off to a generic helper,
 * with ActorAnimationExtensions.Shapes supplying the int encoding of each value.
 */
using System;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.Drama.Perf
{
    public static class ActorAnimationPse
    {
        /// <summary>
        /// Formatter and Parser are taken by ref, which C# allows only for structs, so the position
        /// they advance belongs to the caller rather than to a copy.
        /// </summary>
        public static void Write(this ref Formatter f, ref ActorAnimation x, Indexes i = default) =>
            f.Write<ActorAnimation, ActorAnimationExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref ActorAnimation x, Indexes i = default) =>
            p.Read<ActorAnimation, ActorAnimationExtensions.Shapes>(ref x, i);


        /// <summary>
        /// Because x is a ref parameter, the argument's declared type must match exactly, so a
        /// Nullable&lt;ActorAnimation&gt; variable selects this pair and never the plain one.
        /// </summary>
        public static void Write(this ref Formatter f, ref Nullable<ActorAnimation> x, Indexes i = default) =>
            f.WriteNullable<ActorAnimation, ActorAnimationExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref Nullable<ActorAnimation> x, Indexes i = default) =>
            p.ReadNullable<ActorAnimation, ActorAnimationExtensions.Shapes>(ref x, i);


        public static void Write(this ref Formatter f, ref ActorAnimation[] x, Indexes i = default) =>
            f.WriteArray<ActorAnimation, ActorAnimationExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref ActorAnimation[] x, Indexes i = default) =>
            p.ReadArray<ActorAnimation, ActorAnimationExtensions.Shapes>(ref x, i);


        public static void Write(this ref Formatter f, ref Nullable<ActorAnimation>[] x, Indexes i = default) =>
            f.WriteNullableArray<ActorAnimation, ActorAnimationExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref Nullable<ActorAnimation>[] x, Indexes i = default) =>
            p.ReadNullableArray<ActorAnimation, ActorAnimationExtensions.Shapes>(ref x, i);
    }
}
