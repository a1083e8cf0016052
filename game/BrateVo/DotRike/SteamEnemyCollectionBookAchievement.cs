/*
 * Holds a count and an achievement API name, which default to zero and null when the constructor
 * gets no arguments.
 */
namespace BrateVo.DotRike
{
    /// <summary>
    /// 獲得した敵図鑑数によって解放される実績の情報
    /// </summary>
    public partial class SteamEnemyCollectionBookAchievement
    {
        public int Count { get; set; }

        public string ApiName { get; set; }

        public SteamEnemyCollectionBookAchievement(
            int count = 0,
            string apiName = null)
        {
            Count = count;
            ApiName = apiName;
        }
    }
}
