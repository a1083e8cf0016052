namespace BrateVo.DotRike
{
	/// <summary>
	/// ダンジョン結果タイプ
	/// </summary>
	public enum DungeonResultType
	{
		/// <summary>
		/// GameClear
		/// </summary>
		GameClear = 0,
		/// <summary>
		/// GameOver
		/// </summary>
		GameOver = 1,
		/// <summary>
		/// GiveUp
		/// </summary>
		GiveUp = 2,
		/// <summary>
		/// GiveUpInPuzzle
		/// </summary>
		GiveUpInPuzzle = 3,
		/// <summary>
		/// 脱出の巻物利用（不思議な草もち）
		/// </summary>
		EscapeWithAllItems = 4,
		/// <summary>
		/// 脱出の巻物利用（伝いごたえのある草もち）
		/// </summary>
		EscapeWithOnlyEquipments = 5,
		/// <summary>
		/// 脱出の巻物利用（大剣の岩塩おむすび）
		/// </summary>
		EscapeWithOnlyWeaponAndShield = 6,
		/// <summary>
		/// もう一度遊ぶ
		/// </summary>
		OneMorePlay = 7,
	}
}
