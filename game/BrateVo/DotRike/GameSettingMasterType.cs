namespace BrateVo.DotRike
{
	/// <summary>
	/// GameSettingMasterType
	/// </summary>
	public enum GameSettingMasterType
	{
		/// <summary>
		/// dungeon
		/// </summary>
		Dungeon = 0,
		/// <summary>
		/// drama
		/// </summary>
		Drama = 1,
		/// <summary>
		/// storehouse
		/// </summary>
		Storehouse = 2,
		/// <summary>
		/// gifts
		/// </summary>
		Gifts = 6,
		/// <summary>
		/// OptionMenu
		/// </summary>
		OptionMenu = 7,
		/// <summary>
		/// GallerySetting
		/// </summary>
		GallerySetting = 8,
		/// <summary>
		/// SteamEnemyCollectionBookAchievements
		/// </summary>
		SteamEnemyCollectionBookAchievements = 9,
	}
}
