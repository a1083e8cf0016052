/*
 * Gives Formatter and Parser overloads for PortraitAlignment in four forms: a single value, a
 * nullable, an array and an array of nullables. Each overload hands off to a generic helper.
 * PortraitAlignmentExtensions.Shapes writes or reads each value as an int and creates Right as its
 * default instance.
 */
using System;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.Drama.Perf
{
    public static class PortraitAlignmentPse
    {
        /// <summary>
        /// The Indexes argument passes through to the helper, and the Shapes struct for this enum
        /// does not use it.
        /// </summary>
        public static void Write(this ref Formatter f, ref PortraitAlignment x, Indexes i = default) =>
            f.Write<PortraitAlignment, PortraitAlignmentExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref PortraitAlignment x, Indexes i = default) =>
            p.Read<PortraitAlignment, PortraitAlignmentExtensions.Shapes>(ref x, i);


        public static void Write(this ref Formatter f, ref Nullable<PortraitAlignment> x, Indexes i = default) =>
            f.WriteNullable<PortraitAlignment, PortraitAlignmentExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref Nullable<PortraitAlignment> x, Indexes i = default) =>
            p.ReadNullable<PortraitAlignment, PortraitAlignmentExtensions.Shapes>(ref x, i);


        public static void Write(this ref Formatter f, ref PortraitAlignment[] x, Indexes i = default) =>
            f.WriteArray<PortraitAlignment, PortraitAlignmentExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref PortraitAlignment[] x, Indexes i = default) =>
            p.ReadArray<PortraitAlignment, PortraitAlignmentExtensions.Shapes>(ref x, i);


        /// <summary>
        /// An array of nullables needs its own pair, since a ref to
        /// Nullable&lt;PortraitAlignment&gt;[] cannot bind to the plain array overload.
        /// </summary>
        public static void Write(this ref Formatter f, ref Nullable<PortraitAlignment>[] x, Indexes i = default) =>
            f.WriteNullableArray<PortraitAlignment, PortraitAlignmentExtensions.Shapes>(ref x, i);

        public static bool Read(this ref Parser p, ref Nullable<PortraitAlignment>[] x, Indexes i = default) =>
            p.ReadNullableArray<PortraitAlignment, PortraitAlignmentExtensions.Shapes>(ref x, i);
    }
}
