namespace BrateVo.DotRike
{
	/// <summary>
	/// Dramaのカテゴリ
	/// </summary>
	public enum DramaCategory
	{
		/// <summary>
		/// なし
		/// </summary>
		Expedition = 2,
		/// <summary>
		/// オープニング前
		/// </summary>
		Opening = 6,
		/// <summary>
		/// エンディング後
		/// </summary>
		Ending = 9,
		/// <summary>
		/// なし
		/// </summary>
		Help = 10,
		/// <summary>
		/// なし
		/// </summary>
		Trophy = 11,
		/// <summary>
		/// なし
		/// </summary>
		Hint = 12,
		/// <summary>
		/// なし
		/// </summary>
		GiftFromFairy = 13,
		/// <summary>
		/// なし
		/// </summary>
		Boss = 14,
		/// <summary>
		/// なし
		/// </summary>
		Rancher = 15,
		/// <summary>
		/// なし
		/// </summary>
		Debug = 100,
	}
}
