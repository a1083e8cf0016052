using System.Numerics;
using GeneratedCommon.Data;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;

#nullable enable

#pragma warning disable CS1591

#pragma warning disable SA1118

#pragma warning disable SA1629

#pragma warning disable RS0016

namespace GeneratedCommon.Reflection
{
}
