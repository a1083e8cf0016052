/*
 * Calls a callback repeatedly: each Update adds DeltaTime, and when the total reaches Interval the
 * total resets to zero and the callback runs. The instruction never finishes by itself.
 */
using System;

namespace WelneLio.Updatables
{
    public class TimerInstruction : ContinualInstruction
    {
        private Action<TimerInstruction, object> _tick;
        private TimeSpan _t;

        public TimeSpan Interval { get; }

        private object _state { get; }

        public TimerInstruction(TimeSpan interval, Action tick) : this(interval, (timer, arg) => tick(), null)
        {
        }

        public TimerInstruction(TimeSpan interval, Action<TimerInstruction> tick) : this(interval, (timer, arg) => tick(timer), null)
        {
        }

        public TimerInstruction(TimeSpan interval, Action<TimerInstruction, object> tick, object state)
        {
            if (tick == null)
            {
                throw new ArgumentNullException(nameof(tick));
            }

            if (interval <= TimeSpan.Zero)
            {
                throw new ArgumentException("Timer interval must be greater than zero.", nameof(interval));
            }

            Interval = interval;
            _tick = tick;
            _state = state;
        }

        public override void Update(in UpdateTime data)
        {
            _t += data.DeltaTime;
            if (_t >= Interval)
            {
                // The remainder is dropped rather than carried over. With a 1 s interval and 0.3 s
                // frames, ticks come every fourth Update, at 1.2 s, and a single large frame fires
                // the callback at most once.
                _t = TimeSpan.Zero;

                _tick?.Invoke(this, _state);
            }
        }
    }
}
