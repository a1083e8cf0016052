/*
 * Lets a whole byte array be passed to a serializer factory by wrapping it in an ArraySegment that
 * covers every byte.
 */
using System;

namespace GeneratedCommon.Serialization
{
    public static class SerializerFactoryExtensions
    {
        public static IDeserializer GetDeserializer(this ISerializerFactory f, byte[] data)
            => f.GetDeserializer(new ArraySegment<byte>(data));
    }
}
