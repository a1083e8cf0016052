namespace BrateVo.DotRike
{
	/// <summary>
	/// ItemStorageType
	/// </summary>
	public enum ItemStorageType
	{
		/// <summary>
		/// バッグ
		/// </summary>
		Baggage = 0,
		/// <summary>
		/// 倉庫
		/// </summary>
		Storehouse = 1,
	}
}
