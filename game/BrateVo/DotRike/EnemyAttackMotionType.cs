namespace BrateVo.DotRike
{
	/// <summary>
	/// 攻撃モーションのタイプ
	/// </summary>
	public enum EnemyAttackMotionType
	{
		/// <summary>
		/// ゴブリンナイト
		/// </summary>
		Goblin_Knight = 0,
		/// <summary>
		/// スライムフェアリー
		/// </summary>
		Slime_Fairy = 1,
		/// <summary>
		/// サキュバス
		/// </summary>
		Succuba = 2,
		/// <summary>
		/// ダークエルフ
		/// </summary>
		DarkElf = 3,
		/// <summary>
		/// ミミック
		/// </summary>
		Mimic = 4,
		/// <summary>
		/// ドラゴン
		/// </summary>
		Dragon = 5,
		/// <summary>
		/// 侍
		/// </summary>
		Samurai = 6,
		/// <summary>
		/// ボス
		/// </summary>
		Boss = 7,
		/// <summary>
		/// ブリザードナイト（NEWボス）
		/// </summary>
		BlizzardKnight = 8,
		/// <summary>
		/// 花モンスター（NEWボス）
		/// </summary>
		Plant = 9,
		/// <summary>
		/// 合体スライム（NEWボス）
		/// </summary>
		UnionSlime = 10,
	}
}
