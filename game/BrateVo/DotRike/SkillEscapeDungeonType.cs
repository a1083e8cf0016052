namespace BrateVo.DotRike
{
	/// <summary>
	/// SkillEscapeDungeonType
	/// </summary>
	public enum SkillEscapeDungeonType
	{
		/// <summary>
		/// なし
		/// </summary>
		AllItems = 0,
		/// <summary>
		/// なし
		/// </summary>
		OnlyEquipments = 1,
		/// <summary>
		/// なし
		/// </summary>
		OnlyWeaponAndShield = 2,
	}
}
