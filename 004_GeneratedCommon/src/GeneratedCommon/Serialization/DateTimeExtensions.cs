using System;

namespace GeneratedCommon.Serialization
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Japan Standard Time, UTC+9 all year round.
        /// </summary>
        public static readonly TimeSpan JstOffset = TimeSpan.FromHours(9);

        /// <summary>
        /// The clock time in Japan at the same instant.
        /// </summary>
        public static DateTime ToJSTDateTime(this DateTimeOffset d) => d.ToOffset(JstOffset).DateTime;

        /// <summary>
        /// The same instant at this machine's offset.
        /// </summary>
        public static DateTimeOffset ToLocalTime(DateTimeOffset d) => d.ToLocalTime();
    }
}
