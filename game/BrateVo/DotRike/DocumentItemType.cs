namespace BrateVo.DotRike
{
	/// <summary>
	/// ドキュメントのアイテムの種類
	/// </summary>
	public enum DocumentItemType
	{
		/// <summary>
		/// Text
		/// </summary>
		Text = 1,
		/// <summary>
		/// Header
		/// </summary>
		Header = 2,
		/// <summary>
		/// OpenUrlButton
		/// </summary>
		OpenUrlButton = 3,
	}
}
