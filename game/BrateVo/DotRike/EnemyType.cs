namespace BrateVo.DotRike
{
	/// <summary>
	/// 敵の種族を表すマスターデータ。 0 の `None` は「その種のステータス上昇補正が存在しない」という特殊な意味で使われます。
	/// </summary>
	public enum EnemyType
	{
		/// <summary>
		/// 該当なし
		/// </summary>
		None = 0,
		/// <summary>
		/// 獣
		/// </summary>
		Beast = 1,
		/// <summary>
		/// 機械
		/// </summary>
		Inorganic = 2,
		/// <summary>
		/// 亜人
		/// </summary>
		DemiHuman = 3,
		/// <summary>
		/// ドラゴン
		/// </summary>
		Dragon = 4,
		/// <summary>
		/// スライム
		/// </summary>
		Slime = 5,
		/// <summary>
		/// 植物
		/// </summary>
		Plant = 6,
		/// <summary>
		/// 魔族
		/// </summary>
		Devil = 7,
	}
}
