using System;
using System.Threading.Tasks;

namespace WelneLio.Resource
{
    /// <summary>
    /// Adds a random wait before each load, for testing uneven latency.
    /// </summary>
    public class RandomDelayResourceProvider : FilterResourceProvider
    {
        public int MinDelayMilliseconds { get; set; }
        public int MaxDelayMilliseconds { get; set; }
        readonly Random random = new Random();

        /// <summary>
        /// Defaults to range 0 to 1, and Random.Next's upper bound is exclusive, so the delay is
        /// always 0 ms.
        /// </summary>
        public RandomDelayResourceProvider(IResourceProvider provider)
            : this(provider, 0, 1)
        {
        }

        public RandomDelayResourceProvider(IResourceProvider provider, int minDelay, int maxDelay)
            : base(provider)
        {
            MinDelayMilliseconds = minDelay;
            MaxDelayMilliseconds = maxDelay;
        }

        protected override Task BeginLoad(string path)
        {
            return CreateDelayTask();
        }

        Task CreateDelayTask()
        {
            // Random.Next throws if the minimum exceeds the maximum, and the maximum is exclusive.
            return Task.Delay(random.Next(MinDelayMilliseconds, MaxDelayMilliseconds));
        }
    }
}
