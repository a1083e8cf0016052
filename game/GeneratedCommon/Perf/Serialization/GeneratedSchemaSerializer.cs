/*
 * Per-type read and write contracts that pass the value by ref through a Parser or Formatter with
 * optional Indexes; Read returns a bool.
 */
using System.Diagnostics.CodeAnalysis;
using GeneratedCommon.Perf.Serialization;

#nullable enable

#pragma warning disable CS1591

namespace GeneratedCommon.Perf.Serialization
{
    public interface SRead<T>
    {
        bool Read(ref Parser p, ref T x, Indexes i = default);
    }

    public interface SWrite<T>
    {
        void Write(ref Formatter f, ref T x, Indexes i = default);
    }

}
