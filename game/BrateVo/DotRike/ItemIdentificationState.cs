namespace BrateVo.DotRike
{
	/// <summary>
	/// ItemIdentificationState
	/// </summary>
	public enum ItemIdentificationState
	{
		/// <summary>
		/// 直接鑑定（お祈りのメダル）
		/// </summary>
		IdentifiedDirectly = 0,
		/// <summary>
		/// 間接鑑定（本能検知）
		/// </summary>
		IdentifiedIndirectly = 1,
		/// <summary>
		/// 未鑑定
		/// </summary>
		Unidentified = 2,
	}
}
