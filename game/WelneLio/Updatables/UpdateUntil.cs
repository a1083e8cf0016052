/*
 * Turns an IUpdatable into something awaitable. Update forwards to the inner item, disposes it
 * once either cancellation token is set, and completes the ValueTask from ToTask when the inner
 * item reports disposal. Disposal state is read from the inner item, so GetStatus reports
 * Succeeded as soon as that item is disposed. Cancellation also ends in success, since GetResult
 * never throws.
 */
using System.Threading;
using System.Threading.Tasks.Sources;
using System.Threading.Tasks;
using System;

namespace WelneLio.Updatables
{
    public class UpdateUntil : IValueTaskSource, IUpdatable
    {
        private NoErrorValueTaskSourceLogic _vts;
        readonly IUpdatable _inner;
        CancellationToken _longLivedCancellation;
        CancellationToken _shortLivedCancellation;

        void IValueTaskSource.GetResult(short token)
        {
        }

        ValueTaskSourceStatus IValueTaskSource.GetStatus(short token) => IsDisposed ? ValueTaskSourceStatus.Succeeded : ValueTaskSourceStatus.Pending;

        void IValueTaskSource.OnCompleted(Action<object> continuation, object state, short token, ValueTaskSourceOnCompletedFlags flags)
            => _vts.OnCompleted(continuation, state);

        void CompleteTask() => _vts.CompleteTask();
        /// <summary>
        /// Every source call ignores the token, which is always 0, and only one continuation can
        /// wait, so a second await before completion throws InvalidOperationException.
        /// </summary>
        public ValueTask ToTask() => new ValueTask((IValueTaskSource)this, 0);


        public UpdateUntil(IUpdatable inner, CancellationToken longLivedCancellation, CancellationToken shortLivedCancellation)
        {
            _inner = inner;
            _longLivedCancellation = longLivedCancellation;
            _shortLivedCancellation = shortLivedCancellation;
        }

        public bool IsDisposed => _inner.IsDisposed;
        void IDisposable.Dispose() => _inner.Dispose();
        public void Update()
        {
            // An item disposed from outside completes here; a repeated CompleteTask invokes nothing.
            if (IsDisposed)
            {
                CompleteTask();
                return;
            }

            _inner.Update();

            // This is checked after the inner Update, so the inner item still gets one last Update
            // in the pass where cancellation is seen.
            if (_shortLivedCancellation.IsCancellationRequested ||
                _longLivedCancellation.IsCancellationRequested)
            {
                _inner.Dispose();
            }

            // This is checked after the cancellation step, so disposal by the inner item itself
            // also completes the task.
            if (IsDisposed)
            {
                CompleteTask();
            }
        }
    }
}
