/*
 * An awaitable condition poll. Once finished, each Update does nothing; before that, it tests both
 * cancellation tokens and then the predicate with the stored state. On the first true result it
 * marks itself disposed and completes the ValueTask from ToTask. An awaiter cannot tell
 * cancellation from success, because GetResult never throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Sources;

namespace WelneLio.Updatables
{
    public class WaitUntil : IValueTaskSource, IUpdatable
    {
        private NoErrorValueTaskSourceLogic _vts;
        readonly Func<object, bool> _isCompleted;
        CancellationToken _longLivedCancellation;
        CancellationToken _shortLivedCancellation;
        object _state;

        void IValueTaskSource.GetResult(short token)
        {
        }

        ValueTaskSourceStatus IValueTaskSource.GetStatus(short token) => IsDisposed ? ValueTaskSourceStatus.Succeeded : ValueTaskSourceStatus.Pending;

        void IValueTaskSource.OnCompleted(Action<object> continuation, object state, short token, ValueTaskSourceOnCompletedFlags flags)
            => _vts.OnCompleted(continuation, state);

        void CompleteTask() => _vts.CompleteTask();
        public ValueTask ToTask() => new ValueTask((IValueTaskSource)this, 0);

        public WaitUntil(Func<object, bool> isCompleted, object state,
            CancellationToken longLivedCancellation, CancellationToken shortLivedCancellation)
        {
            _isCompleted = isCompleted;
            _state = state;
            _longLivedCancellation = longLivedCancellation;
            _shortLivedCancellation = shortLivedCancellation;
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Does nothing, so only the completion check in Update sets IsDisposed.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        public void Update()
        {
            if (IsDisposed)
                return;

            // The || short-circuits, so once a token is cancelled the predicate is not called on
            // that pass.
            if (_shortLivedCancellation.IsCancellationRequested ||
                _longLivedCancellation.IsCancellationRequested ||
                _isCompleted(_state))
            {
                IsDisposed = true;
                CompleteTask();
            }
        }
    }
}
