/*
 * Negative sbyte markers from -1 to -4, named Intra and Rank1 through Rank3.
 */
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

#nullable enable

#pragma warning disable CS1591

namespace GeneratedCommon.Perf.Serialization
{
    public enum IndexesDeltaMode : sbyte
    {
        Intra = -1,
        Rank1 = -2,
        Rank2 = -3,
        Rank3 = -4,
    }
}
