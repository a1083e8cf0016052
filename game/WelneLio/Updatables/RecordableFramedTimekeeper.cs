/*
 * Records the Elapsed value after every Update into a list that only grows. FrameTimes exposes
 * that same list rather than a copy, so readers see new entries as they are added.
 */
using WelneLio.Times;
using System.Collections.Generic;

namespace WelneLio.Updatables
{
    public class RecordableFramedTimekeeper<T> : FramedTimekeeper<T>
        where T : ITimekeeper
    {
        public IReadOnlyCollection<ElapsedTime> FrameTimes => _frameTimes;

        private readonly List<ElapsedTime> _frameTimes = new List<ElapsedTime>();

        public RecordableFramedTimekeeper(T timekeeper) : base(timekeeper)
        {
        }

        public override void Update()
        {
            base.Update();

            _frameTimes.Add(Elapsed);
        }
    }
}
