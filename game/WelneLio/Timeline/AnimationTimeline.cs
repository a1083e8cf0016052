using System;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace WelneLio.Timeline
{
    /// <summary>
    /// Moves Progress from 0 to 1 over Duration (back to 0 with AutoReverse), once per
    /// RepeatBehavior; the subclasses turn Progress into their Value.
    /// </summary>
    public abstract partial class AnimationTimeline : Timeline
    {
        private static readonly TimeSpan FrameInterval = TimeSpan.FromMilliseconds(16);

        private readonly Subject<float> _progressChanged = new Subject<float>();

        public Duration Duration { get; set; }

        public bool AutoReverse { get; set; }

        public RepeatBehavior RepeatBehavior { get; set; } = RepeatBehavior.Once;

        /// <summary>
        /// Checked each frame by StartAsync; once it returns false the animation stops there.
        /// </summary>
        public Func<bool> IsActive { get; set; }

        /// <summary>
        /// Eased progress, 0..1.
        /// </summary>
        public float Progress { get; private set; }

        public IObservable<float> ProgressChanged => _progressChanged;

        partial void Ease(ref float progress);

        protected override bool OnTimeChanged(TimeSpan time)
        {
            long length = Duration.TimeSpan.Ticks, cycle = AutoReverse ? 2 * length : length;
            var finished = time.Ticks >= cycle * Math.Max(RepeatBehavior.Count, 1);
            // The end of the last run is 1, or 0 again with AutoReverse.
            var t = finished ? cycle : time.Ticks % cycle;
            float p = length == 0 ? (AutoReverse ? 0 : 1) : (float)(t <= length ? t : cycle - t) / length;
            Ease(ref p);
            Progress = p;
            _progressChanged.OnNext(p);
            return finished;
        }

        public Task StartAsync(CancellationToken ct) => StartAsync(null, ct);

        /// <summary>
        /// Starts and updates once a frame until the end, ct is cancelled or IsActive turns false;
        /// onTick runs after each update. Cancelling ends the task quietly.
        /// </summary>
        public async Task StartAsync(Action onTick, CancellationToken ct)
        {
            Start();
            while (State == TimelineState.Playing && !ct.IsCancellationRequested && (IsActive?.Invoke() ?? true))
            {
                await Task.Delay(FrameInterval);
                if (ct.IsCancellationRequested) break;
                Update();
                onTick?.Invoke();
            }
        }
    }
}
