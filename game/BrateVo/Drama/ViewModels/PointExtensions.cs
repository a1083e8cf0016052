using System;
using System.Threading;
using System.Threading.Tasks;

namespace BrateVo.Drama.ViewModels
{
    public static class PointExtensions
    {
        /// <summary>
        /// Moves the point to a random spot within distance of where it is, every frameMilliseconds
        /// for duration milliseconds, then puts it back (also when cancelled).
        /// </summary>
        public static async Task ShakeAsync(this Point point, double distance, int duration, int frameMilliseconds, CancellationToken ct)
        {
            var x = point.X;
            var y = point.Y;
            var random = new Random();
            var end = DateTime.UtcNow.AddMilliseconds(duration);
            try
            {
                while (DateTime.UtcNow < end)
                {
                    point.X = x + (random.NextDouble() * 2 - 1) * distance;
                    point.Y = y + (random.NextDouble() * 2 - 1) * distance;
                    await Task.Delay(frameMilliseconds, ct);
                }
            }
            finally
            {
                point.X = x;
                point.Y = y;
            }
        }
    }
}
