namespace BrateVo.DotRike
{
	/// <summary>
	/// 条件種別
	/// </summary>
	public enum ItemGuideConditionType
	{
		/// <summary>
		/// カテゴリー指定
		/// </summary>
		Category = 1,
		/// <summary>
		/// アイテム指定
		/// </summary>
		MasterId = 2,
	}
}
