/*
 * Portrait placement; Right is 0, so an unset value means right.
 */
namespace GeneratedCommon.Drama
{
	public enum PortraitAlignment
	{
		Right = 0,
		Left,
		Center,
	}
}
