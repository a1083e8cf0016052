/*
 * Holds an object's serialized bytes together with a flag that says whether it is cached.
 */
#nullable enable

namespace GeneratedCommon.Serialization
{
    public interface ICachedSerializable
    {
        byte[]? SerializedData { get; set; }
        bool IsCached { get; set; }
    }
}
