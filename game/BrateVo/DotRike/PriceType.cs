namespace BrateVo.DotRike
{
	/// <summary>
	/// PriceType
	/// </summary>
	public enum PriceType
	{
		/// <summary>
		/// Gold
		/// </summary>
		Gold = 1,
		/// <summary>
		/// Medal
		/// </summary>
		Medal = 2,
	}
}
