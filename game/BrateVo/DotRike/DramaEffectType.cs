namespace BrateVo.DotRike
{
	/// <summary>
	/// 演出の種類
	/// </summary>
	public enum DramaEffectType
	{
		None = 0,
		/// <summary>
		/// 震動
		/// </summary>
		Shake = 1,
		/// <summary>
		/// 暗転・明転
		/// </summary>
		Fade = 2,
	}
}
