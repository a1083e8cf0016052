/*
 * Rolls bonus abilities for items from weighted lottery tables held in the master repository.
 * LotteryAbility looks up the lottery for the item's type, adds a weighted rank offset to the
 * item's rank, and draws from the table for that rank. RedrawAbility draws again at a fixed rank
 * and rejects results that match the old ability's id without a higher value. Both use
 * GetRandomAbility, which caps the rank at the highest table rank and walks cumulative weights
 * against random.Next(10000). HasRedrawCandidate runs the same walk without randomness, so the
 * redraw loop starts only when an acceptable entry exists.
 */
using WelneLio.Randoms;
using System.Collections.Generic;
using System.Linq;

namespace BrateVo.DotRike
{
    public static class BonusAbilityLotteryMasterExtensions
    {
        public static BonusAbility? LotteryAbility(this MasterRepository repository,
            BonusAbilityRankLotteryItem[] bonusAbilityRankLotteryItems, ItemMaster itemMaster, RandomBase random)
        {
            var lotteryMaster = repository.GetBonusAbilityLottery(itemMaster.Type);
            if (lotteryMaster == null) return null;

            var rank = itemMaster.Rank + GetRandomValue(bonusAbilityRankLotteryItems, random);
            return lotteryMaster.GetRandomAbility(rank, random);
        }

        public static BonusAbility? RedrawAbility(this MasterRepository repository, int rank, Ability oldAbility, ItemMaster itemMaster, RandomBase random)
        {
            var lotteryMaster = repository.GetBonusAbilityLottery(itemMaster.Type);
            if (lotteryMaster == null) return null;
            // The loop below exits only on an acceptable draw, so it is entered only after this
            // check finds such an entry in the capped rank's table.
            if (!HasRedrawCandidate(lotteryMaster, rank, oldAbility)) return null;

            while (true)
            {
                var newAbility = lotteryMaster.GetRandomAbility(rank, random);
                if (newAbility == null) continue;
                // The same id with an equal or lower value is rejected, so a redraw gives either a
                // different ability or a strictly higher value of the same one.
                if (newAbility.Ability.Id == oldAbility.Id && newAbility.Ability.Value <= oldAbility.Value)
                {
                    continue;
                }
                return newAbility;
            }
        }

        static bool HasRedrawCandidate(BonusAbilityLotteryMaster lotteryMaster, int rank, Ability oldAbility)
        {
            var rankMax = lotteryMaster.LotteryTables.Max(x => x.Rank);
            if (rank > rankMax) rank = rankMax;

            var lotteryTable = lotteryMaster.LotteryTables.FirstOrDefault(x => x.Rank == rank);
            if (lotteryTable == null) return false;

            var probability = 0;
            foreach (var ability in lotteryTable.Items)
            {
                var start = probability;
                probability += ability.Probability;
                // Skips zero-width bands and bands starting at 10000 or beyond, matching the 10000
                // bound passed to random.Next in GetRandomAbility.
                if (probability > start && start < 10000 &&
                    !(ability.Ability.Id == oldAbility.Id && ability.Ability.Value <= oldAbility.Value))
                    return true;
            }
            return false;
        }

        static int GetRandomValue(IEnumerable<BonusAbilityRankLotteryItem> BonusAbilityRankLotteryItems, RandomBase random)
        {
            // Weights add up against a draw from random.Next(100): with weights 70 and 30, a draw
            // of 75 passes 70 and returns the second value. A draw past the total gives an offset
            // of 0.
            var rand = random.Next(100);
            var probability = 0;
            foreach (var tmpLot in BonusAbilityRankLotteryItems)
            {
                probability += tmpLot.Probability;
                if (rand < probability)
                    return tmpLot.Value;
            }
            return 0;
        }

        static BonusAbility? GetRandomAbility(this BonusAbilityLotteryMaster lotteryMaster, int rank, RandomBase random)
        {
            // アイテムの【表示】ランクが最大ランクを超えていたら最大ランクを扱う
            var rankMax = lotteryMaster.LotteryTables.Max(x => x.Rank);
            if (rank > rankMax) rank = rankMax;

            // ランク別のデータを抽出
            var lotteryTable = lotteryMaster.LotteryTables.FirstOrDefault(x => x.Rank == rank);
            if (lotteryTable == null) return null;

            // Weights add up against a draw from random.Next(10000): with 6000 and 4000, a draw of
            // 6500 picks the second entry. A draw past the total returns null.
            var lot = random.Next(10000);
            var probability = 0;
            foreach (var ability in lotteryTable.Items)
            {
                probability += ability.Probability;
                if (lot < probability) return new BonusAbility(rank, ability.Ability);
            }
            return null;
        }
    }
}
