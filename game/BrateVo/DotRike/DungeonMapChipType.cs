namespace BrateVo.DotRike
{
	/// <summary>
	/// DungeonMapChipType
	/// </summary>
	public enum DungeonMapChipType
	{
		/// <summary>
		/// 荒野
		/// </summary>
		Normal = 0,
		/// <summary>
		/// 氷床
		/// </summary>
		Ice = 1,
		/// <summary>
		/// 神殿
		/// </summary>
		Temple = 2,
		/// <summary>
		/// 魔族の城
		/// </summary>
		SatanCastle = 3,
		/// <summary>
		/// 森林
		/// </summary>
		Forest = 4,
		/// <summary>
		/// 火山
		/// </summary>
		Volcano = 5,
		/// <summary>
		/// 遺跡
		/// </summary>
		Remains = 6,
	}
}
