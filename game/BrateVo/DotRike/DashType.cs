namespace BrateVo.DotRike
{
	/// <summary>
	/// ダッシュの方法
	/// </summary>
	public enum DashType
	{
		/// <summary>
		/// 通常のダッシュ
		/// </summary>
		Normal = 0,
		/// <summary>
		/// 干渉（モンスター出現や壁）があるまでダッシュ
		/// </summary>
		Auto = 1,
	}
}
