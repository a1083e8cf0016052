namespace BrateVo.DotRike
{
	/// <summary>
	/// DungeonBgmType
	/// </summary>
	public enum DungeonBgmType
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
		/// 火山
		/// </summary>
		Volcano = 2,
		/// <summary>
		/// 森林
		/// </summary>
		Forest = 3,
		/// <summary>
		/// 魔族の城:ＢＧＭ１
		/// </summary>
		SatanCastle1 = 4,
		/// <summary>
		/// 魔族の城:ＢＧＭ２
		/// </summary>
		SatanCastle2 = 5,
		/// <summary>
		/// 敵の住居
		/// </summary>
		EnemyHouse = 6,
		/// <summary>
		/// 低難易度連戦用1
		/// </summary>
		BraveStage01 = 7,
		/// <summary>
		/// 低難易度連戦用2
		/// </summary>
		BraveStage02 = 8,
		/// <summary>
		/// 低難易度連戦用3
		/// </summary>
		BraveStage03 = 9,
		/// <summary>
		/// 低難易度連戦用4
		/// </summary>
		BraveStage04 = 10,
		/// <summary>
		/// 低難易度連戦用5
		/// </summary>
		BraveStage05 = 11,
		/// <summary>
		/// 低難易度連戦用ボス1
		/// </summary>
		BraveBoss01 = 12,
		/// <summary>
		/// 低難易度連戦用ボス2
		/// </summary>
		BraveBoss02 = 13,
		/// <summary>
		/// 低難易度連戦用ボス3
		/// </summary>
		BraveBoss03 = 14,
		/// <summary>
		/// 遺跡
		/// </summary>
		Remains = 15,
		/// <summary>
		/// ボスバトル
		/// </summary>
		Boss = 16,
	}
}
