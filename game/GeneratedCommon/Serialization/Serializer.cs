/*
 * A factory hands out serializers, which write an object and expose the bytes through Full, and
 * deserializers built over a byte segment.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

#nullable enable

namespace GeneratedCommon.Serialization
{
    public interface ISerializer : IDisposable
    {
        void Serialize(object? value);
        ArraySegment<byte> Full { get; }
    }

    public interface ISerializerFactory
    {
        ISerializer GetSerializer();
        IDeserializer GetDeserializer(ArraySegment<byte> data);
    }
}
