/*
 * Base for timekeepers that wrap another ITimekeeper. Each Update advances the inner timekeeper if
 * it is IUpdatable, then sets DeltaTime to the change in its Elapsed since the previous Update,
 * scaled by SpeedRatio. Dispose passes on to the inner timekeeper when it is IDisposable.
 */
using WelneLio.Times;
using System;

namespace WelneLio.Updatables
{
    public abstract class UpdatableTimekeeperWrapper<T> : TimekeeperWrapper<T>, ISpeedVariableTimekeeper, IUpdatable, IDisposable
        where T : ITimekeeper
    {
        private readonly IUpdatable _innerUpdatable;

        private ElapsedTime _lastUpdateElapsed;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// 最後の更新からの経過時間を取得します。
        /// </summary>
        public ElapsedTime DeltaTime { get; private set; }

        /// <summary>
        /// 経過時間の進むスピードを取得または設定します。
        /// </summary>
        public double SpeedRatio { get; set; } = 1.0;

        /// <summary>
        /// <see cref="UpdatableTimekeeperWrapper{T}"/> の新しいインスタンスに初期化します。
        /// </summary>
        public UpdatableTimekeeperWrapper(T timekeeper) : base(timekeeper)
        {
            // Starting from the inner value at construction makes the first DeltaTime cover only
            // the time since this wrapper was built.
            _lastUpdateElapsed = Timekeeper.Elapsed;
            _innerUpdatable = timekeeper as IUpdatable;
        }

        public virtual void Update()
        {
            _innerUpdatable?.Update();

            var now = Timekeeper.Elapsed;
            var diff = now - _lastUpdateElapsed;
            // The scaled ticks are truncated to long: 160 inner ticks at a SpeedRatio of 1.5 give
            // 240, and 3 ticks at 0.5 give 1.
            DeltaTime = new ElapsedTime((long)(diff.Ticks * SpeedRatio));
            _lastUpdateElapsed = now;
        }

        public virtual void Dispose()
        {
            if (IsDisposed) return;

            IsDisposed = true;

            if(Timekeeper is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
