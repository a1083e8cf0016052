namespace BrateVo.DotRike
{
	/// <summary>
	/// アイテム図鑑の種類
	/// </summary>
	public enum GalleryMasterType
	{
		/// <summary>
		/// なし
		/// </summary>
		Enemy = 0,
		/// <summary>
		/// なし
		/// </summary>
		Item = 1,
		/// <summary>
		/// なし
		/// </summary>
		Equipment = 2,
	}
}
