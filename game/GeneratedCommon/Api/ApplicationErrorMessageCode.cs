namespace GeneratedCommon.Api
{
	/// <summary>
	/// サーバーが返却するエラーメッセージコード
	/// </summary>
	public enum ApplicationErrorMessageCode
	{
		/// <summary>
		/// 特に指定なし
		/// </summary>
		Any = 0,

		/// <summary>
		/// 切断状態
		/// </summary>
		Disconnected,

		/// <summary>
		/// 更新必要
		/// </summary>
		UpdateRequired,
	}
}
