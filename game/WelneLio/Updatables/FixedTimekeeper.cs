/*
 * Timekeeper for fixed steps: each Update counts one frame and sets Elapsed to DeltaTime
 * multiplied by the frame count. For example, 10-tick steps give 10, 20 and then 30 ticks. Updates
 * after Dispose are ignored, so FrameCount and Elapsed stay where they were.
 */
using WelneLio.Times;
using System;
namespace WelneLio.Updatables
{
    public class FixedTimekeeper : ITimekeeper, IUpdatable, IDisposable
    {
        public ElapsedTime DeltaTime { get; }

        public int FrameCount { get; private set; }

        public ElapsedTime Elapsed { get; private set; }

        public bool IsDisposed { get; private set; }

        public FixedTimekeeper(ElapsedTime deltaTime)
        {
            DeltaTime = deltaTime;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        public void Update()
        {
            if (IsDisposed) return;

            FrameCount++;
            Elapsed = new ElapsedTime(DeltaTime.Ticks * FrameCount);
        }
    }
}
