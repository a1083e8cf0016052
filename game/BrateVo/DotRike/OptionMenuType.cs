namespace BrateVo.DotRike
{
	/// <summary>
	/// OptionMenuType
	/// </summary>
	public enum OptionMenuType
	{
		/// <summary>
		/// サウンド
		/// </summary>
		SoundSetting = 2,
		/// <summary>
		/// サポートメニュー
		/// </summary>
		Support = 5,
		/// <summary>
		/// クレジット
		/// </summary>
		Credit = 6,
		/// <summary>
		/// オープニング
		/// </summary>
		Opening = 7,
		/// <summary>
		/// エンディング
		/// </summary>
		Ending = 8,
		/// <summary>
		/// 言語選択
		/// </summary>
		SelectLanguage = 9,
		/// <summary>
		/// あそびかた
		/// </summary>
		HowToPlay = 13,
		/// <summary>
		/// ライセンス
		/// </summary>
		License = 14,
		/// <summary>
		/// クラウド
		/// </summary>
		Cloud = 15,
		/// <summary>
		/// ダンジョンガイド
		/// </summary>
		DungeonGuide = 16,
	}
}
