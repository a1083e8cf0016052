/*
 * Says whether a track's audio is held in memory or streamed.
 */
namespace WelneLio.Audio
{
    public enum StorageType
    {
        InMemory,
        Streaming,
    }
}
