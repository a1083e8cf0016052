namespace BrateVo.DotRike
{
	/// <summary>
	/// ロッタリーのアイテム種類
	/// </summary>
	public enum ItemLotteryType
	{
		/// <summary>
		/// なし
		/// </summary>
		Item = 0,
		/// <summary>
		/// なし
		/// </summary>
		Reward = 1,
	}
}
