/*
 * Days of the week, Sunday 0 through Saturday 6.
 */
namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// 曜日種別
	/// </summary>
	public enum DayOfWeekAlias
	{
		Sunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday
	}
}
