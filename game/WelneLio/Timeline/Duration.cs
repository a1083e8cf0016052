using System;

namespace WelneLio.Timeline
{
    /// <summary>
    /// Length of one run of an animation.
    /// </summary>
    public readonly struct Duration
    {
        public TimeSpan TimeSpan { get; }

        public Duration(int milliseconds) : this(TimeSpan.FromMilliseconds(milliseconds)) { }

        public Duration(TimeSpan timeSpan) => TimeSpan = timeSpan;
    }
}
