namespace BrateVo.DotRike
{
	/// <summary>
	/// FontSizeType
	/// </summary>
	public enum FontSizeType
	{
		/// <summary>
		/// 小
		/// </summary>
		Small = 0,
		/// <summary>
		/// 中
		/// </summary>
		Normal = 1,
		/// <summary>
		/// 大
		/// </summary>
		Large = 2,
		/// <summary>
		/// 特大
		/// </summary>
		ExtraLarge = 3,
	}
}
