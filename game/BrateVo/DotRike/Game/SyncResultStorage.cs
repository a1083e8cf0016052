/*
 * Persists the player's SyncResult as the file SyncResult.dat1 through SaveDataStorage, using the
 * AES key given by GameModel. Serialize and Deserialize convert to and from bytes without touching
 * the file; GameModel.GetSyncResult relies on this to export state.
 */
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game
{
    public class SyncResultStorage : SaveDataStorage<SyncResult>
    {
        private const string DataFileExtensions = ".dat1";

        private readonly string _filePath;

        public SyncResultStorage(IStorage storage, ISerializerFactory serializer, string aesKey)
            : base(storage, serializer, aesKey, false)
        {
            _filePath = $"SyncResult{DataFileExtensions}";
        }

        public SyncResult Load()
        {
            return LoadStorage(_filePath);
        }

        public void Save(SyncResult result)
        {
            SaveStorage(_filePath, result);
        }

        public byte[] Serialize(SyncResult saveData)
        {
            return SerializeStorage(saveData);
        }
        public SyncResult Deserialize(byte[] data)
        {
            return DeserializeStorage(data);
        }

        internal void Clear()
        {
            DeleteStorage(_filePath);
        }
    }
}
