namespace BrateVo.DotRike
{
	/// <summary>
	/// ダンジョン達成種別
	/// </summary>
	public enum DungeonAchievementType
	{
		/// <summary>
		/// ダンジョンをクリアーする
		/// </summary>
		Clear = 0,
		/// <summary>
		/// ダンジョンを指定した条件でクリアーする
		/// </summary>
		SpecialClear = 1,
		/// <summary>
		/// ダンジョンをチェックポイントから指定した条件でクリアーする
		/// </summary>
		SpecialClearFromCheckpoint = 2,
		/// <summary>
		/// ダンジョンをフロア到達時間を達成してクリアーする
		/// </summary>
		TargetTimeCleared = 3,
	}
}
