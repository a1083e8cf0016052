using System;
using System.Diagnostics;
using System.Reactive;
using System.Reactive.Subjects;
using System.Threading;

namespace WelneLio.Timeline
{
    /// <summary>
    /// Runs from Start until its time is used up, reading the time from Clock on each Update.
    /// </summary>
    public abstract class Timeline : IDisposable
    {
        private class StopwatchClock : IClock
        {
            private static readonly Stopwatch Watch = Stopwatch.StartNew();
            public TimeSpan CurrentTime => Watch.Elapsed;
        }

        private readonly Subject<Unit> _completed = new Subject<Unit>();
        private TimeSpan _startTime;

        /// <summary>
        /// Real time unless replaced, e.g. by a clock that moves only with frame deltas.
        /// </summary>
        public IClock Clock { get; set; } = new StopwatchClock();

        public TimelineState State { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Emits once and completes after the update in which the timeline runs out.
        /// </summary>
        public IObservable<Unit> Completed => _completed;

        public virtual void Start()
        {
            _startTime = Clock.CurrentTime;
            State = TimelineState.Playing;
        }

        public virtual void Update()
        {
            if (IsDisposed || State != TimelineState.Playing) return;

            if (OnTimeChanged(Clock.CurrentTime - _startTime))
            {
                State = TimelineState.Stop;
                // Raised after this update, through the current context (the frame loop's), so a
                // handler may dispose whatever is updating the timeline.
                var context = SynchronizationContext.Current;
                if (context != null) context.Post(_ => RaiseCompleted(), null);
                else ThreadPool.QueueUserWorkItem(_ => RaiseCompleted());
            }
        }

        private void RaiseCompleted()
        {
            _completed.OnNext(Unit.Default);
            _completed.OnCompleted();
        }

        /// <summary>
        /// Applies the new time; returns true once the timeline is over.
        /// </summary>
        protected abstract bool OnTimeChanged(TimeSpan time);

        public virtual void Dispose()
        {
            IsDisposed = true;
            State = TimelineState.Stop;
        }
    }
}
