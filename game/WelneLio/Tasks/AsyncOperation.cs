using System;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Sources;

namespace WelneLio.Tasks
{
    /// <summary>
    /// A reusable value-task source. The first TrySet* wins; GetResult makes it free again, and
    /// TryOwnAndReset takes a free operation for a new use. A TrySet* before TryOwnAndReset keeps
    /// its result, so a value that arrives early is not lost.
    /// </summary>
    public class AsyncOperation<T> : IValueTaskSource<T>
    {
        private const int Free = 0, Owned = 1, Completed = 2;
        private ManualResetValueTaskSourceCore<T> _core;
        private int _state;

        public ValueTask<T> Task => new ValueTask<T>(this, _core.Version);

        public bool TryOwnAndReset() => Interlocked.CompareExchange(ref _state, Owned, Free) == Free;

        public bool TrySetResult(T result)
        {
            if (!TryComplete()) return false;
            _core.SetResult(result);
            return true;
        }

        public bool TrySetException(Exception error)
        {
            if (!TryComplete()) return false;
            _core.SetException(error);
            return true;
        }

        public bool TrySetCanceled(CancellationToken ct) => TrySetException(new OperationCanceledException(ct));

        private bool TryComplete()
        {
            var state = _state;
            while (state != Completed)
            {
                var seen = Interlocked.CompareExchange(ref _state, Completed, state);
                if (seen == state) return true;
                state = seen;
            }
            return false;
        }

        public virtual T GetResult(short token)
        {
            try
            {
                return _core.GetResult(token);
            }
            finally
            {
                _core.Reset();
                Volatile.Write(ref _state, Free);
            }
        }

        public ValueTaskSourceStatus GetStatus(short token) => _core.GetStatus(token);

        public void OnCompleted(Action<object> continuation, object state, short token, ValueTaskSourceOnCompletedFlags flags) =>
            _core.OnCompleted(continuation, state, token, flags);
    }
}
