namespace BrateVo.DotRike
{
	/// <summary>
	/// 図鑑達成の種類
	/// </summary>
	public enum GalleryAchievementType
	{
		/// <summary>
		/// Enemy
		/// </summary>
		Enemy = 0,
		/// <summary>
		/// Item
		/// </summary>
		Item = 1,
	}
}
