using System.Diagnostics.CodeAnalysis;
using GeneratedCommon.Serialization.Experimental;

#pragma warning disable CS1591

#nullable enable
