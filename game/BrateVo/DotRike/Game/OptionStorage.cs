/*
 * Reads, writes and deletes the client's ClientConfig in a single file, option.dat, through
 * SaveDataStorage. Unlike SyncResultStorage, it passes no AES key.
 */
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game
{
    public class OptionStorage : SaveDataStorage<ClientConfig>
    {
        private const string FileName = "option.dat";

        public OptionStorage(IStorage storage, ISerializerFactory serializer)
            : base(storage, serializer, null, false)
        {
        }

        public ClientConfig Load()
        {
            return LoadStorage(FileName);
        }

        public void Save(ClientConfig result)
        {
            SaveStorage(FileName, result);
        }

        public void Delete()
        {
            DeleteStorage(FileName);
        }
    }
}
