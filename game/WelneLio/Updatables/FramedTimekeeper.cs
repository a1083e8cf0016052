/*
 * Adds each of the wrapper's scaled DeltaTime values to its own Elapsed, starting from the default
 * ElapsedTime rather than from the inner timekeeper's value. For example, 100 inner ticks at a
 * SpeedRatio of 0.5 add 50.
 */
using WelneLio.Times;

namespace WelneLio.Updatables
{
    public class FramedTimekeeper<T> : UpdatableTimekeeperWrapper<T>
        where T : ITimekeeper
    {
        private ElapsedTime _elapsed;

        public override ElapsedTime Elapsed => _elapsed;

        public FramedTimekeeper(T timekeeper) : base(timekeeper)
        {
        }

        public override void Update()
        {
            base.Update();

            _elapsed = new ElapsedTime(_elapsed.Ticks + DeltaTime.Ticks);
        }
    }
}
