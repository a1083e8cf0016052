/*
 * Lists two dungeon achievement kinds, with ClearDungeon as the zero default.
 */
namespace BrateVo.DotRike
{
    /// <summary>
    /// 未使用。
    /// </summary>
    public enum SteamDungeonAchievementType
    {
        ClearDungeon = 0,
        StarCompletion = 1,
    }
}
