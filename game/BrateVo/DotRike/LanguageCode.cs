namespace BrateVo.DotRike
{
	/// <summary>
	/// LanguageCode
	/// </summary>
	public enum LanguageCode
	{
		/// <summary>
		/// undefined
		/// </summary>
		Undefined = 0,
		/// <summary>
		/// ja
		/// </summary>
		Ja = 1,
		/// <summary>
		/// en
		/// </summary>
		En = 2,
		/// <summary>
		/// zh-Hant
		/// </summary>
		Zht = 3,
	}
}
