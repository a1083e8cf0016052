using System;

namespace WelneLio.Times
{
    /// <summary>
    /// Time elapsed since a clock started, kept as a TimeSpan.
    /// </summary>
    public readonly struct ElapsedTime
    {
        public TimeSpan Value { get; }

        public long Ticks => Value.Ticks;

        public ElapsedTime(TimeSpan value) => Value = value;

        public ElapsedTime(long ticks) => Value = new TimeSpan(ticks);

        public static explicit operator TimeSpan(ElapsedTime x) => x.Value;
        public static TimeSpan operator -(ElapsedTime x, ElapsedTime y) => x.Value - y.Value;
        public static bool operator <(ElapsedTime x, ElapsedTime y) => x.Value < y.Value;
        public static bool operator >(ElapsedTime x, ElapsedTime y) => x.Value > y.Value;
    }
}
