namespace BrateVo.DotRike
{
	/// <summary>
	/// メッセージ欄のアンカー
	/// </summary>
	public enum DramaMessageAnchor
	{
		/// <summary>
		/// 上セクション左寄せ
		/// </summary>
		UpperLeft = 0,
		/// <summary>
		/// 中セクション左寄せ
		/// </summary>
		MiddleLeft = 1,
		/// <summary>
		/// 下セクション左寄せ
		/// </summary>
		LowerLeft = 2,
		/// <summary>
		/// 上セクションセンター
		/// </summary>
		UpperCenter = 3,
		/// <summary>
		/// 中セクションセンター
		/// </summary>
		MiddleCenter = 4,
		/// <summary>
		/// 下セクションセンター
		/// </summary>
		LowerCenter = 5,
		/// <summary>
		/// 上セクション右寄せ
		/// </summary>
		UpperRight = 6,
		/// <summary>
		/// 中セクション右寄せ
		/// </summary>
		MiddleRight = 7,
		/// <summary>
		/// 下セクション右寄せ
		/// </summary>
		LowerRight = 8,
	}
}
