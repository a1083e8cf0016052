using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game
{
    /// <summary>
    /// Encrypted storage for a dungeon's adventure result.
    /// </summary>
    public class DungeonResultStorage : SaveDataStorage<AdventureResult>
    {
        public DungeonResultStorage(IStorage storage, ISerializerFactory serializer, string aesKey)
            : base(storage, serializer, aesKey, false)
        {
        }
    }
}
