namespace BrateVo.DotRike
{
	/// <summary>
	/// アクションレコードのタイプ
	/// </summary>
	public enum ActionRecordType
	{
		/// <summary>
		/// ダンジョンアクション
		/// </summary>
		Dungeon = 1,
		/// <summary>
		/// 展開アクション
		/// </summary>
		Expedition = 2,
	}
}
