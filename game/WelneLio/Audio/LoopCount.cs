/*
 * Holds how many times a track loops, where a count of zero stands for looping forever.
 */
using System;

namespace WelneLio.Audio
{
    public class LoopCount
    {
        public int Count { get; private set; }
        public bool IsInfinity => Count == 0;

        public LoopCount() : this(1) { }

        public LoopCount(int count)
        {
            Count = count;
            if (count < 1) throw new ArgumentOutOfRangeException(nameof(count));
        }

        public static readonly LoopCount Once = new LoopCount();
        /// <summary>
        /// The object initializer runs the default constructor, which sets Count to 1, then
        /// overwrites it with 0; only this path yields the zero that IsInfinity checks for.
        /// </summary>
        public static readonly LoopCount Infinity = new LoopCount { Count = 0 };
    }
}
