namespace BrateVo.DotRike
{
	/// <summary>
	/// SellingType
	/// </summary>
	public enum SellingType
	{
		/// <summary>
		/// 常設
		/// </summary>
		Anytime = 0,
		/// <summary>
		/// 期間限定（対象商品購入で非表示）
		/// </summary>
		JustOnce = 1,
	}
}
