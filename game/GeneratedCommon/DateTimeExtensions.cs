using System;

namespace GeneratedCommon
{
    public static class DateTimeExtensions
    {
        private static readonly TimeSpan JstOffset = TimeSpan.FromHours(9);

        /// <summary>
        /// The same instant at the machine's local offset.
        /// </summary>
        public static DateTimeOffset ToLocalTime(DateTimeOffset d) => d.ToLocalTime();

        /// <summary>
        /// The clock time in Japan (UTC+9) for the instant.
        /// </summary>
        public static DateTime ToJSTDateTime(this DateTimeOffset d) => d.ToOffset(JstOffset).DateTime;
    }
}
