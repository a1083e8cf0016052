namespace BrateVo.DotRike
{
	/// <summary>
	/// アクションの種類
	/// </summary>
	public enum DramaActionType
	{
		/// <summary>
		/// ShowActor
		/// </summary>
		ShowActor = 1,
		/// <summary>
		/// HideActor
		/// </summary>
		HideActor = 2,
		/// <summary>
		/// EffectActor
		/// </summary>
		EffectActor = 3,
		/// <summary>
		/// EffectDisplay
		/// </summary>
		EffectDisplay = 4,
		/// <summary>
		/// MessageWindow
		/// </summary>
		MessageWindow = 5,
		/// <summary>
		/// EffectMessageWindow
		/// </summary>
		EffectMessageWindow = 6,
		/// <summary>
		/// BackgroundColor
		/// </summary>
		BackgroundColor = 7,
		/// <summary>
		/// BackgroundImage
		/// </summary>
		BackgroundImage = 8,
		/// <summary>
		/// PlayMusic
		/// </summary>
		PlayMusic = 10,
		/// <summary>
		/// StopMusic
		/// </summary>
		StopMusic = 11,
		/// <summary>
		/// PlaySoundEffect
		/// </summary>
		PlaySoundEffect = 12,
		/// <summary>
		/// StopSoundEffect
		/// </summary>
		StopSoundEffect = 13,
		/// <summary>
		/// StopAllSoundEffects
		/// </summary>
		StopAllSoundEffects = 14,
		/// <summary>
		/// Exit
		/// </summary>
		Exit = 20,
		/// <summary>
		/// LoadSection
		/// </summary>
		LoadSection = 21,
		/// <summary>
		/// BranchSection
		/// </summary>
		BranchSection = 22,
		/// <summary>
		/// ShowNarration
		/// </summary>
		ShowNarration = 30,
	}
}
