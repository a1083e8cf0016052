/*
 * Formatter and Parser extension overloads for a single ResourceLink and for arrays of them, each
 * forwarding to the generic routine with ResourceLink.Shapes. There are no nullable forms. The
 * array overloads match ResourceContainer's calls on its resource links field.
 */
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Resources
{
namespace Perf
{
    public static class ResourceLinkPse
    {
        public static void Write(this ref Formatter f, ref ResourceLink x, Indexes i = default) => f.Write<ResourceLink, ResourceLink.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref ResourceLink x, Indexes i = default) => p.Read<ResourceLink, ResourceLink.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref ResourceLink[] x, Indexes i = default) => f.WriteArray<ResourceLink, ResourceLink.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref ResourceLink[] x, Indexes i = default) => p.ReadArray<ResourceLink, ResourceLink.Shapes>(ref x, indexes: i);
    }
}
}
