namespace WelneLio.Numerics
{
    /// <summary>
    /// A mutable struct: copies count on their own, so call CountUp on the stored variable, not a
    /// copy.
    /// </summary>
    public struct Counter
    {
        public int Count { get; private set; }

        public void CountUp()
        {
            ++Count;
        }

        public void Reset()
        {
            Count = 0;
        }
    }
}
