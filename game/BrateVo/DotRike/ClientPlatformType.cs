namespace BrateVo.DotRike
{
	/// <summary>
	/// 接続しているプラットフォーム
	/// </summary>
	public enum ClientPlatformType
	{
		/// <summary>
		/// Ios
		/// </summary>
		Ios = 1,
		/// <summary>
		/// Android
		/// </summary>
		Android = 2,
		/// <summary>
		/// WebPlayer
		/// </summary>
		WebPlayer = 3,
		/// <summary>
		/// Editor
		/// </summary>
		Editor = 4,
	}
}
