namespace BrateVo.DotRike
{
	/// <summary>
	/// ShopMasterType
	/// </summary>
	public enum ShopMasterType
	{
		/// <summary>
		/// Gold
		/// </summary>
		Gold = 0,
		/// <summary>
		/// Medal
		/// </summary>
		Medal = 1,
	}
}
