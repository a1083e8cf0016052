using GeneratedCommon.Reflection;

namespace BrateVo.DotRike.Game
{
    /// <summary>
    /// Everything a backup restores: the save data, the ranking and the replays its entries refer to.
    /// </summary>
    public class Backup : IRecordAccessor
    {
        public SyncResult SyncResult { get; set; }
        public Ranking Ranking { get; set; }
        public BackupReplayData[] ReplayData { get; set; }

        public Backup(SyncResult syncResult = null, Ranking ranking = null, BackupReplayData[] replayData = null)
        {
            SyncResult = syncResult;
            Ranking = ranking;
            ReplayData = replayData;
        }

        static Backup()
        {
            TypeRepository.Register(
                typeof(Backup),
                new ComplexTypeInfo(
                    typeof(Backup),
                    new[]
                    {
                        new RecordFieldInfo(typeof(SyncResult), "sync_result", 0),
                        new RecordFieldInfo(typeof(Ranking), "ranking", 1),
                        new RecordFieldInfo(typeof(BackupReplayData[]), "replay_data", 2),
                    },
                    -1839210451,
                    () => new Backup(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return SyncResult;
                case 1: return Ranking;
                case 2: return ReplayData;
                default: return null;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: SyncResult = (SyncResult)value; break;
                case 1: Ranking = (Ranking)value; break;
                case 2: ReplayData = (BackupReplayData[])value; break;
            }
        }
    }

    /// <summary>
    /// One replay in a backup, under the file name prefix of the ranking entry it belongs to.
    /// </summary>
    public class BackupReplayData : IRecordAccessor
    {
        public string FileNamePrefix { get; set; }
        public DungeonReplayData DungeonReplayData { get; set; }

        public BackupReplayData(string fileNamePrefix = null, DungeonReplayData dungeonReplayData = null)
        {
            FileNamePrefix = fileNamePrefix;
            DungeonReplayData = dungeonReplayData;
        }

        static BackupReplayData()
        {
            TypeRepository.Register(
                typeof(BackupReplayData),
                new ComplexTypeInfo(
                    typeof(BackupReplayData),
                    new[]
                    {
                        new RecordFieldInfo(typeof(string), "file_name_prefix", 0),
                        new RecordFieldInfo(typeof(DungeonReplayData), "dungeon_replay_data", 1),
                    },
                    702538167,
                    () => new BackupReplayData(),
                    null));
        }

        object IRecordAccessor.Get(int index) => index == 0 ? FileNamePrefix : index == 1 ? DungeonReplayData : null;

        void IRecordAccessor.Set(int index, object value)
        {
            if (index == 0) FileNamePrefix = (string)value;
            else if (index == 1) DungeonReplayData = (DungeonReplayData)value;
        }
    }
}
