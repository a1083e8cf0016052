namespace BrateVo.DotRike
{
	/// <summary>
	/// DungeonType
	/// </summary>
	public enum DungeonType
	{
		/// <summary>
		/// 旅
		/// </summary>
		Normal = 0,
		/// <summary>
		/// チュートリアル
		/// </summary>
		Tutorial = 1,
		/// <summary>
		/// タイムアタック
		/// </summary>
		TimeAttack = 2,
		/// <summary>
		/// パズル
		/// </summary>
		Puzzle = 3,
		/// <summary>
		/// BossRush
		/// </summary>
		BossRush = 4,
		/// <summary>
		/// LastMonster
		/// </summary>
		LastMonster = 5,
	}
}
