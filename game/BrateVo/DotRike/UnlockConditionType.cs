using BrateVo.Drama;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Numbering starts at 1, so the default 0 is no valid condition and an unset value matches no
    /// member.
    /// </summary>
    [Enumerable(EnumerableAccess.Public)]
    public enum UnlockConditionType
    {
        /// <summary>
        /// ダンジョン踏破で解放されるコンテンツ（Idはダンジョンマスタ）
        /// </summary>
        Dungeon = 1,
        /// <summary>
        /// 遠征達成で解放されるコンテンツ（Idは遠征マスタ）
        /// </summary>
        Expedition = 2,
        /// <summary>
        /// お金で解放されるコンテンツ
        /// </summary>
        Paid = 3,
    }
}
