namespace BrateVo.DotRike
{
	/// <summary>
	/// フェードイン・フェードアウトの種類
	/// </summary>
	public enum FadeMode
	{
		/// <summary>
		/// フェードイン
		/// </summary>
		In = 0,
		/// <summary>
		/// フェードアウト
		/// </summary>
		Out = 1,
	}
}
