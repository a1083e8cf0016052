/*
 * Converts saved game state to and from a Backup object and its bytes. GetBackup collects the
 * repository's SyncResult, the ranking, and the replay data that each ranking entry points to.
 * ResetFromBackup writes these back through the parent and the dungeon storages.
 */
using System.Linq;
using System.Collections.Generic;

namespace BrateVo.DotRike.Game.Children
{
    public class BackupModel : ChildModelBase
    {
        private BackupSerializer _backupSerializer;

        private MasterRepository Masters => Parent.Masters;
        private SyncRepository Repository => Parent.Repository;

        public int TotalDungeonPlayTimeSeconds => Repository.TotalDungeonPlayTimeSeconds.Item;
        /// <summary>
        /// Built on first use from the parent's serializer factory and AES key, then reused for
        /// every later Serialize and Deserialize call.
        /// </summary>
        private BackupSerializer BackupSerializer => _backupSerializer ??=  new BackupSerializer(Parent.Serializer, Parent.AesKey);

        public Backup Deserialize(byte[] data)
        {
            return BackupSerializer.Deserialize(data);
        }

        public byte[] Serialize(Backup backup)
        {
            return BackupSerializer.Serialize(backup);
        }

        public void ResetFromBackup(Backup backup)
        {
            // GameModel.ResetSyncResult saves the sync result to storage before it resets the
            // repository, so the restored state is persisted at once.
            Parent.ResetSyncResult(backup.SyncResult);
            Parent.DungeonModel.RankingStorage.ResetRanking(backup.Ranking);
            foreach (var replayData in backup.ReplayData)
            {
                // Each replay is stored under the prefix it had when backed up, so the restored
                // ranking entries can find their replays again.
                Parent.DungeonModel.DungeonReplayStorage.Save(replayData.FileNamePrefix, replayData.DungeonReplayData);
            }
        }

        public Backup GetBackup()
        {
            var ranking = Parent.DungeonModel.RankingStorage.GetRanking();
            var replayDataList = new List<BackupReplayData>();
            // With no ranking, the backup carries a null ranking and an empty replay array.
            if (ranking != null)
            {
                foreach (var result in ranking.Items.SelectMany(x => x.Items))
                {
                    var replayData = Parent.DungeonModel.DungeonReplayStorage.Read(result.ReplayDataFileNamePrefix);
                    // Entries whose replay file cannot be read are skipped, so the backup can hold
                    // fewer replays than there are ranking entries.
                    if (replayData != null)
                    {
                        replayDataList.Add(new BackupReplayData(result.ReplayDataFileNamePrefix, replayData));
                    }
                }
            }
            var syncResult = Repository.ToSyncResult();
            return new Backup(syncResult, ranking, replayDataList.ToArray());
        }
    }
}
