using GeneratedCommon.Serialization;

namespace BrateVo.DotRike.Game
{
    /// <summary>
    /// Turns a backup into bytes and back with the same serialization and encryption as the save
    /// file; it touches no storage.
    /// </summary>
    public class BackupSerializer : SaveDataStorage<Backup>
    {
        public BackupSerializer(ISerializerFactory serializer, string aesKey)
            : base(null, serializer, aesKey, false)
        {
        }

        public byte[] Serialize(Backup backup) => SerializeStorage(backup);

        public Backup Deserialize(byte[] data) => DeserializeStorage(data);
    }
}
