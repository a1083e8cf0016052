namespace BrateVo.DotRike
{
	/// <summary>
	/// ShopMasterGoldItemType
	/// </summary>
	public enum ShopMasterGoldItemType
	{
		/// <summary>
		/// Normal
		/// </summary>
		Normal = 0,
		/// <summary>
		/// Product
		/// </summary>
		Product = 1,
	}
}
