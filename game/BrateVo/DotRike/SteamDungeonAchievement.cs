/*
 * Pairs a dungeon achievement type with the Steam API name of the achievement. The type defaults
 * to ClearDungeon and the name defaults to null.
 */
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ステージ状態によって解放される実績の情報
    /// </summary>
    public partial class SteamDungeonAchievement
    {
        public SteamDungeonAchievementType Type { get; set; }
        public string ApiName { get; set; }

        public SteamDungeonAchievement(
            SteamDungeonAchievementType type = SteamDungeonAchievementType.ClearDungeon,
            string apiName = null)
        {
            Type = type;
            ApiName = apiName;
        }
    }
}
