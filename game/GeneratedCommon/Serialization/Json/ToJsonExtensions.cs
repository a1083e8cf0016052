/*
 * Gives any value a ToJson call that serializes it through JsonSerializerFactory.
 */
namespace GeneratedCommon.Serialization.Json
{
    public static class ToJsonExtensions
    {
        public static string ToJson<T>(this T obj) => GeneratedCommon.Serialization.Json.JsonSerializerFactory.Serialize(obj);
    }
}
