/*
 * Converts DayOfWeekAlias to System.DayOfWeek by a plain cast, relying on matching numeric values.
 */
using System;

namespace GeneratedCommon.CommonTypes
{
	public static class DayOfWeekExtensions
	{
		public static DayOfWeek AsStandard(this DayOfWeekAlias dow) => (DayOfWeek)dow;
	}
}
