namespace WelneLio.Times
{
    /// <summary>
    /// Passes the wrapped clock's Elapsed through; subclasses may report their own time instead.
    /// </summary>
    public class TimekeeperWrapper<T> : ITimekeeper where T : ITimekeeper
    {
        public T Timekeeper { get; }

        public virtual ElapsedTime Elapsed => Timekeeper.Elapsed;

        public TimekeeperWrapper(T timekeeper) => Timekeeper = timekeeper;
    }
}
