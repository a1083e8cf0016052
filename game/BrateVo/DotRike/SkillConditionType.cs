namespace BrateVo.DotRike
{
	/// <summary>
	/// SkillConditionType
	/// </summary>
	public enum SkillConditionType
	{
		/// <summary>
		/// 条件なし
		/// </summary>
		None = 0,
		/// <summary>
		/// 直線で攻撃できる
		/// </summary>
		CanDirectAttack = 1,
		/// <summary>
		/// 隣接している
		/// </summary>
		Neighbor = 2,
		/// <summary>
		/// 隣接している・いない
		/// </summary>
		NeighborOrSameRoom = 3,
		/// <summary>
		/// 直線上にいる
		/// </summary>
		StraightLine = 4,
		/// <summary>
		/// どこにいても可
		/// </summary>
		Any = 5,
		/// <summary>
		/// レンジに関係なく同一部屋にいる
		/// </summary>
		SameRoomInRange = 6,
		/// <summary>
		/// 魔王龍にいる
		/// </summary>
		ForSatanDragon = 7,
		/// <summary>
		/// レンジ関係なく隣接または同一部屋にいる
		/// </summary>
		NeighborOrSameRoomInRange = 8,
		/// <summary>
		/// 直線上にいて、かつターゲットが無敵状態
		/// </summary>
		CanDirectAttackAndTargetStatusIsInvincible = 9,
		/// <summary>
		/// 直線上にいて、かつターゲットが加速状態
		/// </summary>
		CanDirectAttackAndTargetStatusIsDoubleSpeed = 10,
		/// <summary>
		/// 直線上にいて、かつ追尾パン
		/// </summary>
		BreadPursuerAndTargetStatusIsInvincible = 11,
		/// <summary>
		/// 直線上にいて、かつ追尾パンでターゲットが加速状態
		/// </summary>
		BreadPursuerAndTargetStatusIsDoubleSpeed = 12,
	}
}
