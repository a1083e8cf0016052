namespace BrateVo.DotRike
{
	/// <summary>
	/// 必要アイテムの種類
	/// </summary>
	public enum RequiredItemType
	{
		/// <summary>
		/// チケット
		/// </summary>
		Ticket = 0,
		/// <summary>
		/// 無料ミッション
		/// </summary>
		Free = 2,
	}
}
