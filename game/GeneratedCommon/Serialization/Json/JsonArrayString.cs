using GeneratedCommon.Experimental;
using GeneratedCommon.Linq;
using GeneratedCommon.Text;

#pragma warning disable CS1591

#nullable enable

namespace GeneratedCommon.Serialization.Json
{
}
