/*
 * Turns a CancellationToken into a ValueTask that completes successfully, not as cancelled, once
 * the token is cancelled. Each call allocates a new source and passes token 0, which the source
 * ignores. The awaiter polls GetStatus, which reports Pending until cancellation; while pending,
 * OnCompleted registers the continuation on the token, so cancelling runs it. The generic form
 * yields default(T) where a ValueTask<T> is required.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Sources;

namespace GeneratedCommon.Tasks
{
    /// <summary>
    /// ValueTask版ToXXXのまとめ
    /// </summary>
    public static class ValueTaskCancellationExtensions
    {
        /// <summary>
        /// CancellationTokenがキャンセルされたときに完了するValueTask
        /// </summary>
        public static ValueTask ToValueTask(this CancellationToken ct)
            => new ValueTask(new CancellationTokenValueTaskSource(ct), 0);

        /// <summary>
        /// WithCancellationのためのToExtensions
        /// </summary>
        public static ValueTask<T> ToValueTask<T>(this CancellationToken ct)
            => new ValueTask<T>(new CancellationTokenValueTaskSource<T>(ct), 0);

        private class CancellationTokenValueTaskSource : IValueTaskSource
        {
            private CancellationToken _ct;
            // 構造体値型なので必要になるまではアロケートしないようにしてGC圧を減らす。
            private CancellationTokenRegistration _ctr;

            public CancellationTokenValueTaskSource(CancellationToken ct) => _ct = ct;

            public void GetResult(short token)
            {
            }

            public ValueTaskSourceStatus GetStatus(short token)
            {
                // A status poll drops the registration only once the token is cancelled, so a
                // pending continuation stays hooked.
                if (_ct.IsCancellationRequested)
                {
                    _ctr.Dispose();
                    _ctr = default;
                    return ValueTaskSourceStatus.Succeeded;
                }
                return ValueTaskSourceStatus.Pending;
            }

            public void OnCompleted(Action<object> continuation, object state, short token, ValueTaskSourceOnCompletedFlags flags)
            {
                // Only one continuation may be registered at a time; once GetStatus drops a
                // registration after cancellation, _ctr is default again and a new one is allowed.
                if (_ctr != default)
                {
                    throw new InvalidOperationException("Another continuation was already registered.");
                }
                // If the token is already cancelled, Register runs the continuation right away on
                // this thread. The flags are not consulted, so otherwise the continuation runs on
                // whatever thread calls Cancel.
                _ctr = _ct.Register(continuation, state);
            }
        }

        private class CancellationTokenValueTaskSource<T> : IValueTaskSource<T>
        {
            private CancellationToken _ct;
            // 構造体値型なので必要になるまではアロケートしないようにしてGC圧を減らす。
            private CancellationTokenRegistration _ctr;
            
            public CancellationTokenValueTaskSource(CancellationToken ct) => _ct = ct;

            /// <summary>
            /// Returns default(T) whatever the token state, so the value carries no information.
            /// </summary>
            public T GetResult(short token) => default;

            public ValueTaskSourceStatus GetStatus(short token)
            {
                if (_ct.IsCancellationRequested)
                {
                    _ctr.Dispose();
                    _ctr = default;
                    return ValueTaskSourceStatus.Succeeded;
                }
                return ValueTaskSourceStatus.Pending;
            }

            public void OnCompleted(Action<object> continuation, object state, short token, ValueTaskSourceOnCompletedFlags flags)
            {
                if (_ctr != default)
                {
                    throw new InvalidOperationException("Another continuation was already registered.");
                }
                // Follows the same single-registration rule as the non-generic source.
                _ctr = _ct.Register(continuation, state);
            }
        }
    }
}
