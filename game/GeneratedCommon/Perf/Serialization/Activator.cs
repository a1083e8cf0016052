#nullable enable

#pragma warning disable CS1591

namespace GeneratedCommon.Perf.Serialization
{
}
