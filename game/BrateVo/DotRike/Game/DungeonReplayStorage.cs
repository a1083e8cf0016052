using System.Linq;
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game
{
    /// <summary>
    /// Replays in their own folder, one compressed file per ranking entry, named by the entry's
    /// file name prefix.
    /// </summary>
    public class DungeonReplayStorage : SaveDataStorage<DungeonReplayData>
    {
        private const string FolderName = "Replays";
        private const string DataFileExtensions = ".dat1";

        public DungeonReplayStorage(IStorage storage, ISerializerFactory serializer, string aesKey)
            : base(storage.OpenFolder(FolderName), serializer, aesKey, true)
        {
        }

        public void Save(string fileNamePrefix, DungeonReplayData data) => SaveStorage(fileNamePrefix + DataFileExtensions, data);

        /// <summary>Null when no replay is stored under the prefix.</summary>
        public DungeonReplayData Read(string fileNamePrefix) => LoadStorage(fileNamePrefix + DataFileExtensions);

        public void Delete(string fileNamePrefix) => DeleteStorage(fileNamePrefix + DataFileExtensions);

        /// <summary>
        /// Deletes every file the folder lists; a storage that cannot list its files (PlayerPrefs)
        /// keeps them, so RankingStorage deletes its entries' replays one by one.
        /// </summary>
        public void DeleteAll()
        {
            foreach (var name in Storage.GetFiles().ToArray())
            {
                Storage.Delete(name);
            }
        }
    }
}
