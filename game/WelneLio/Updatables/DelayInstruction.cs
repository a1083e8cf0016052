/*
 * Completes on the first Update at which the summed DeltaTime reaches Interval. With a 1 s
 * interval and 0.4 s frames it completes on the third Update, at 1.2 s.
 */
using System;

namespace WelneLio.Updatables
{
    public class DelayInstruction : AwaitableInstruction
    {
        public TimeSpan Interval { get; }

        private TimeSpan _progress;

        public DelayInstruction(TimeSpan interval)
        {
            Interval = interval;
        }

        public override void Update(in UpdateTime data)
        {
            base.Update(data);

            _progress += data.DeltaTime;
            if (_progress >= Interval)
            {
                Complete();
            }
        }
    }
}
