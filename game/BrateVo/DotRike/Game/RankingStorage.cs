using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Dependency;
using GeneratedCommon.Serialization;
using WelneLio.Storage;

namespace BrateVo.DotRike.Game
{
    /// <summary>
    /// The score ranking: per dungeon, the best results by score (earlier first on a tie), at most
    /// MaxCount plus any protected ones. The replays of results that drop out are deleted.
    /// </summary>
    public class RankingStorage : SaveDataStorage<Ranking>
    {
        private const string FileName = "Ranking.dat1";
        private const int MaxCount = 10;

        private readonly Func<MasterRepository> _getMasters;
        private readonly DungeonReplayStorage _replayStorage;

        public RankingStorage(Func<MasterRepository> getMasters, IStorage storage, ISerializerFactory serializer, string aesKey, DungeonReplayStorage replayStorage)
            : base(storage, serializer, aesKey, false)
        {
            _getMasters = getMasters;
            _replayStorage = replayStorage;
        }

        /// <summary>Each dungeon's results, best first.</summary>
        public IReadOnlyDictionary<int, AdventureResult[]> Ranking =>
            (GetRanking()?.Items).EmptyIfNull().ToDictionary(x => x.DungeonMasterId, x => x.Items);

        /// <summary>The stored ranking bound to the current masters, or null when none is stored.</summary>
        public Ranking GetRanking()
        {
            var ranking = LoadStorage(FileName);
            ranking?.SetRepository(_getMasters());
            return ranking;
        }

        public void Add(AdventureResult result)
        {
            var ranking = GetRanking() ?? new Ranking(new RankingItem[0]);
            var item = ranking.Items.FirstOrDefault(x => x.DungeonMasterId == result.DungeonMasterId);
            if (item == null)
            {
                item = new RankingItem(result.DungeonMasterId, new AdventureResult[0]);
                ranking.Items = ranking.Items.Append(item).ToArray();
            }
            var sorted = item.Items.Append(result).OrderByDescending(x => x.Score).ThenBy(x => x.Date).ToArray();
            item.Items = sorted.Where((x, i) => i < MaxCount || x.IsProtected).ToArray();
            foreach (var dropped in sorted.Except(item.Items))
            {
                _replayStorage.Delete(dropped.ReplayDataFileNamePrefix);
            }
            ResetRanking(ranking);
        }

        /// <summary>Replaces the stored ranking; null deletes it.</summary>
        public void ResetRanking(Ranking ranking)
        {
            if (ranking == null)
            {
                DeleteStorage(FileName);
                return;
            }
            ranking.SetRepository(_getMasters());
            SaveStorage(FileName, ranking);
        }

        /// <summary>Deletes the ranking and the replays of all its entries.</summary>
        public void Delete()
        {
            foreach (var result in Ranking.Values.SelectMany(x => x))
            {
                _replayStorage.Delete(result.ReplayDataFileNamePrefix);
            }
            DeleteStorage(FileName);
        }
    }
}
