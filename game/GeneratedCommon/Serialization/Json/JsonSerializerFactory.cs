/*
 * Creates a new JsonSerializer or JsonDeserializer on every call; the static Serialize and
 * Deserialize helpers both go through the single shared Instance.
 */
using System;

namespace GeneratedCommon.Serialization.Json
{
    public class JsonSerializerFactory : ISerializerFactory
    {
        public static JsonSerializerFactory Instance { get; } = new JsonSerializerFactory();

        public static string Serialize(object obj) => Instance.SerializeToString(obj);

        public static T Deserialize<T>(string json) => Instance.DeserializeFromString<T>(json);

        public IDeserializer GetDeserializer(ArraySegment<byte> data)
        {
            return new JsonDeserializer(data);
        }

        public ISerializer GetSerializer()
        {
            return new JsonSerializer();
        }
    }
}
