/*
 * Animation styles for actors; None is 0, the default.
 */
namespace GeneratedCommon.Drama
{
	public enum ActorAnimation
	{
		None = 0,
		Fade,
		Slide,
	}
}
