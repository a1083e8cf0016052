/*
 * Picks an index at random with a chance proportional to its weight.
 */
using System.Linq;
using WelneLio.Randoms;

namespace BrateVo.DotRike
{
    public static class GameUtils
    {
        /// <summary>
        /// 指定重みに基づいた確率でランダムに1つ選択する。
        /// </summary>
        /// <returns>選択されたインデックス。</returns>
        /// <example>
        /// ChooseWithProbability({2,3,5})
        /// 2/10 あるいは 20% の確率で0を返す。
        /// 3/10 あるいは 30% の確率で1を返す。
        /// 5/10 あるいは 50% の確率で2を返す。
        /// </example>
        public static int ChooseWithProbability(int[] weights, RandomBase random)
        {
            // For weights {2,3,5} the sum is 10; a drawn value of 4 passes running total 2, is
            // reached at 5, and returns index 1.
            var sum = weights.Sum();
            var value = random.Next(1, sum + 1);
            var weightSum = 0;
            for (var i = 0; i < weights.Length; i++)
            {
                weightSum += weights[i];
                if (weightSum >= value)
                {
                    return i;
                }
            }
            return 0;
        }
    }
}
