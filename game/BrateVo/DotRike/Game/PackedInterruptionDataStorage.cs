using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game
{
    /// <summary>
    /// Encrypted storage for the state of an interrupted dungeon run, kept in cached storage.
    /// </summary>
    public class PackedInterruptionDataStorage : SaveDataStorage<PackedInterruptionData>
    {
        private const string FileName = "PackedInterruptionData.dat1";

        public PackedInterruptionDataStorage(IStorage storage, ISerializerFactory serializer, string aesKey)
            : base(storage, serializer, aesKey, false)
        {
        }

        /// <summary>Null when no run was interrupted.</summary>
        public PackedInterruptionData Read() => LoadStorage(FileName);
    }
}
