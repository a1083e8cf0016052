using System.Threading.Tasks;

namespace WelneLio.Resource
{
    /// <summary>
    /// Adds a fixed wait before each load, for testing slow sources.
    /// </summary>
    public class DelayResourceProvider : FilterResourceProvider
    {
        public int DelayMilliseconds { get; set; }

        /// <summary>
        /// Defaults to a 1 ms delay.
        /// </summary>
        public DelayResourceProvider(IResourceProvider provider)
            : this(provider, 1)
        {
        }

        public DelayResourceProvider(IResourceProvider provider, int delay)
            : base(provider)
        {
            DelayMilliseconds = delay;
        }

        protected override Task BeginLoad(string path)
        {
            return Task.Delay(DelayMilliseconds);
        }
    }
}
