namespace BrateVo.DotRike
{
	/// <summary>
	/// フロア落とし物テーブルの種類
	/// </summary>
	public enum EnemyDropItemTableType
	{
		/// <summary>
		/// 敵ドロップアイテムマスタ
		/// </summary>
		EnemyDropItemMaster = 0,
		/// <summary>
		/// フロアアイテムマスタ
		/// </summary>
		FloorItemMaster = 1,
	}
}
