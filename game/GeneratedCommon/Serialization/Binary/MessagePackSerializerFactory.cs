/*
 * Hands out MessagePack serializers and deserializers, and holds the shared base times that dates
 * are measured from. These are a UTC base and its local-time copy, converted with the machine's
 * zone when the class initializes.
 */
using System;

namespace GeneratedCommon.Serialization.Binary
{
    public class MessagePackSerializerFactory : ISerializerFactory
    {
        internal static readonly DateTimeOffset _baseTime = new DateTimeOffset(1900, 1, 1, 0, 0, 0, TimeSpan.Zero);
        internal static readonly DateTime _baseLocalTime = _baseTime.LocalDateTime;
        internal static readonly DateTimeOffset _baseLocalTimeOffset = DateTimeExtensions.ToLocalTime(_baseTime);

        public static MessagePackSerializerFactory Instance { get; } = new MessagePackSerializerFactory();

        public IDeserializer GetDeserializer(ArraySegment<byte> data) => new MessagePackDeserializer(data);
        public ISerializer GetSerializer() => new MessagePackSerializer();
    }
}
