/*
 * Reads one object of a requested runtime Type; disposable.
 */
using System;
using System.Diagnostics.CodeAnalysis;

#nullable enable

namespace GeneratedCommon.Serialization
{
    public interface IDeserializer : IDisposable
    {
        object Deserialize(Type t);
    }
}
