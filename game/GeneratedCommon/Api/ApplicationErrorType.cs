namespace GeneratedCommon.Api
{
	/// <summary>
	/// アプリケーションエラー種別
	/// </summary>
	public enum ApplicationErrorType
	{
		/// <summary>
		/// Logout
		/// </summary>
		Logout = 1,

		/// <summary>
		/// Synchronize
		/// </summary>
		Synchronize,

		/// <summary>
		/// Update
		/// </summary>
		Update,

		/// <summary>
		/// Retry
		/// </summary>
		Retry,

		/// <summary>
		/// Values run in declaration order from Logout = 1, so new members must go at the end to
		/// keep the existing numbers.
		/// </summary>
		Resession,

		/// <summary>
		/// ShouldInitialize
		/// </summary>
		ShouldInitialize,

		/// <summary>
		/// None
		/// </summary>
		None,

		/// <summary>
		/// ContactCustomerSupport
		/// </summary>
		ContactCustomerSupport,

		MustInitialize,

		UpdateMaster,

		/// <summary>
		/// APIレベルで、アプリケーションを終了する。
		/// </summary>
		Quit,
	}
}
