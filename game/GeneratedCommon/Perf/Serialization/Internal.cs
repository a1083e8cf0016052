using System.Diagnostics.CodeAnalysis;
using GeneratedCommon.Text;

#nullable enable

namespace GeneratedCommon.Perf.Serialization
{
}
