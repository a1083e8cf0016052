namespace WelneLio.Times
{
    /// <summary>
    /// Clock that reports the time elapsed since it started.
    /// </summary>
    public interface ITimekeeper
    {
        ElapsedTime Elapsed { get; }
    }
}
