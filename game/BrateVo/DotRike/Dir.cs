/*
 * Eight facings numbered clockwise from north, 0 through 7.
 */
namespace BrateVo.DotRike
{
	/// <summary>
	/// プレイヤーの向き。
	/// </summary>
	public enum Dir
	{
		N = 0,
		NE = 1,
		E = 2,
		SE = 3,
		S = 4,
		SW = 5,
		W = 6,
		NW = 7,
	}
}
