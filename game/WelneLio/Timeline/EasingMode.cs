/*
 * Easing direction; EaseIn is 0 and therefore the default.
 */
namespace WelneLio.Timeline
{
	public enum EasingMode
	{
		EaseIn = 0,
		EaseOut,
		EaseInOut,
	}
}
