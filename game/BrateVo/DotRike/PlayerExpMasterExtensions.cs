using System.Collections.Generic;
using System.Linq;

namespace BrateVo.DotRike
{
    /// <summary>
    /// プレイヤー経験値マスターのためのヘルパメソッドを定義します。
    /// </summary>
    public static class PlayerExpMasterExtensions
    {
        /// <summary>
        /// 指定したレベルに必要な経験値を検索します。
        /// 範囲外の場合は System.Int32.MaxValue が返却されます。
        /// マスターに存在しないレベルは存在しないものとみなされます。
        /// </summary>
        /// <param name="masters"></param>
        /// <param name="level">検索するレベル</param>
        /// <returns>指定レベルに必要な経験値</returns>
        public static int GetRequiredExp(this IEnumerable<PlayerExpMaster> masters,
                                         int level)
        {
            // Returns Int32.MaxValue when the level is not greater than 0, when it is greater
            // than the number of rows, or when no row exists for it. For example, with 100 rows
            // the result is MaxValue for levels 0 and 101, and Exp for levels 1 to 100 that have a
            // row. The sequence is enumerated twice.
            var master = masters.FirstOrDefault(x => x.Level == level);
            if (0 < level && level <= masters.Count() && master!=null) 
                return master.Exp;
            return int.MaxValue;
        }
    }
}
