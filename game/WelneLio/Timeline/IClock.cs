using System;

namespace WelneLio.Timeline
{
    /// <summary>
    /// Supplies the current time as a TimeSpan to timeline code.
    /// </summary>
    public interface IClock
    {
        TimeSpan CurrentTime { get; }
    }
}
