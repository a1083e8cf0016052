namespace WelneLio.Timeline
{
	public enum EasingFunctionType
	{
		/// <summary>
		/// 0, the default value, is the abstract base EasingFunction itself.
		/// </summary>
		EasingFunction = 0,
		BackEase = 1,
		BounceEase,
		CircleEase,
		ElasticEase,
		ExponentialEase,
		PowerEase,
		QuadraticEase,
		CubicEase,
		QuarticEase,
		QuinticEase,
		SineEase,
		Steps,
	}
}
