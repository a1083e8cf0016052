namespace WelneLio.Timeline
{
    /// <summary>
    /// How many times an animation runs.
    /// </summary>
    public readonly struct RepeatBehavior
    {
        public static readonly RepeatBehavior Once = new RepeatBehavior(1);

        internal int Count { get; }

        private RepeatBehavior(int count) => Count = count;
    }
}
