namespace WelneLio.Timer
{
    /// <summary>
    /// The answer of an interval update: whether the timer goes on.
    /// </summary>
    public enum IntervalUpdateOptions
    {
        Continue,
        Stop,
    }
}
