namespace WelneLio.Timeline
{
	public enum EasingFunctionType
	{
		/// <summary>
		/// Starts at 1, so the default value 0 names no easing function.
		/// </summary>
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
