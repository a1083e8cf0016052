namespace BrateVo.DotRike
{
	/// <summary>
	/// SkillMotionType
	/// </summary>
	public enum SkillMotionType
	{
		/// <summary>
		/// なし
		/// </summary>
		OnlyPlay = 0,
		/// <summary>
		/// なし
		/// </summary>
		Attack = 1,
		/// <summary>
		/// なし
		/// </summary>
		Delegated = 2,
	}
}
