/*
 * Converts IObservable sequences into awaitable tasks and cancellation tokens. ToFirstValueTask
 * rents a pooled observer that completes a ValueTask with the first value passing an optional
 * predicate. That observer returns itself to the pool once the result is read. ToFirstTask goes
 * through FirstAsync and ToTask, and ToTask completes with the last value when the source
 * completes. In the task-returning methods, the token ends the wait either as cancelled or with
 * default, depending on noThrowOnCanceled.
 */
using WelneLio.Pooling;
using WelneLio.Tasks;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Threading.Tasks.Sources;

namespace GeneratedCommon.Tasks
{
    /// <summary>
    /// Rx -> Task のインターオペラビリティ
    /// </summary>
    public static class TaskRxInterop
    {
        /// <summary>
        /// （軽量だが1回しか使えない方式。2回以上呼ぶとエラーになる）
        /// 最初の値を返す。
        /// </summary>
        public static ValueTask<T> ToFirstValueTask<T>(this IObservable<T> source, CancellationToken ct = default, bool noThrowOnCanceled = false)
        {
            // The predicate is null here, so OnNext accepts the very first value.
            var task = FirstObserverTaskSourcePool<T>.GetTaskSource(source, null, ct, noThrowOnCanceled);
            return task.Task;
        }
        /// <summary>
        /// （軽量だが1回しか使えない方式。2回以上呼ぶとエラーになる）
        /// 最初の値を返す。
        /// </summary>
        public static ValueTask<T> ToFirstValueTask<T>(this IObservable<T> source, Func<T, bool> predicate, CancellationToken ct = default, bool noThrowOnCanceled = false)
        {
            var task = FirstObserverTaskSourcePool<T>.GetTaskSource(source, predicate, ct, noThrowOnCanceled);
            return task.Task;
        }
        
        private class FirstObserverTaskSourcePool<T>
        {
            /// <summary>
            /// One static pool per closed type T, shared by every call with that T.
            /// </summary>
            private static readonly ObjectPool<FirstObserverTaskSource<T>> _pool = new ObjectPool<FirstObserverTaskSource<T>>(() => new FirstObserverTaskSource<T>());

            public static FirstObserverTaskSource<T> GetTaskSource(IObservable<T> observable, Func<T, bool> predicate, CancellationToken ct, bool noThrowOnCancel)
            {
                var task = _pool.GetObject();
                // Reset subscribes immediately, so the observable is live by the time this
                // returns.
                task.Reset(_pool, observable, predicate, ct, noThrowOnCancel);
                return task;
            }
        }
        private class FirstObserverTaskSource<T> : AsyncOperation<T>, IObserver<T>
        {
            private ObjectPool<FirstObserverTaskSource<T>> _pool;
            private bool _noThrowOnCancel;
            private IDisposable? _subscription;
            private CancellationTokenRegistration _ctr;
            private Func<T, bool> _predicate;
            private readonly Action _onCancel;

            /// <summary>
            /// The ValueTask must be read exactly once: this read recycles the instance, and a
            /// second read would reach an object that may already serve another caller.
            /// </summary>
            public override T GetResult(short token)
            {
                try
                {
                    return base.GetResult(token);
                }
                finally
                {
                    // Runs also when the result throws (cancelled or faulted). Reset always sets the
                    // subscription before the task can be awaited, so it is never null here.
                    _subscription!.Dispose();
                    _subscription = null;
                    _ctr.Dispose();
                    _ctr = default;
                    _predicate = null!;
                    // After this line the instance may be handed to another caller; the result was
                    // read before the finally runs.
                    _pool.PutObject(this);
                    _pool = null!;
                }
            }


            public FirstObserverTaskSource()
            {
                // The cancel callback is cached as a delegate once per instance, so the Register
                // call on each reuse does not allocate a new delegate.
                _onCancel = OnCancel;
            }

            public void Reset(ObjectPool<FirstObserverTaskSource<T>> pool, IObservable<T> observable, Func<T, bool> predicate, CancellationToken ct, bool noThrowOnCancel)
            {
                _pool = pool;
                _predicate = predicate;
                _noThrowOnCancel = noThrowOnCancel;
                _subscription = observable.Subscribe(this);
                // With a default token nothing is registered and _ctr stays default, so disposing
                // it in GetResult does nothing.
                if (ct != default) _ctr = ct.Register(_onCancel);
                TryOwnAndReset();
            }

            private void OnCancel()
            {
                // Token cancellation yields either default(T) or a cancelled state that carries no
                // token.
                if (_noThrowOnCancel) TrySetResult(default);
                else TrySetCanceled(default);
            }

            /// <summary>
            /// Completion alone does not finish the task; if no value was accepted first, it stays
            /// pending until an error arrives or the token is cancelled.
            /// </summary>
            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
                // An OperationCanceledException from the source is treated like token cancellation
                // and keeps its own token on the cancelled task; any other exception faults the
                // task.
                if (error is OperationCanceledException cancellationException)
                {
                    if (_noThrowOnCancel) TrySetResult(default!);
                    else TrySetCanceled(cancellationException.CancellationToken);
                }
                else TrySetException(error);
            }

            public void OnNext(T value)
            {
                if (_predicate != null)
                {
                    // Values the predicate rejects are skipped, and the observer keeps waiting for
                    // a later value.
                    if (!_predicate(value)) return;
                }
                TrySetResult(value);
            }
        }

        public static async Task<T> ToFirstTask<T>(
            this IObservable<T> source,
            CancellationToken ct = default(CancellationToken),
            bool noThrowOnCanceled = false)
        {
            try
            {
                // FirstAsync reduces the sequence to at most one value, so ToTask here resolves
                // with the first value rather than the last.
                return await source.FirstAsync().ToTask(ct, noThrowOnCanceled);
            }
            catch (InvalidOperationException ex)
            {
                // Rx reports a source that completed empty with an InvalidOperationException
                // carrying this message. Only that exact text is converted; other
                // invalid-operation errors are rethrown unchanged.
                if (ex.Message == "Sequence contains no elements.") throw new TaskCanceledException("An observable created by FirstAsync is disposed before any item is populated in the sequence", ex);
                throw;
            }
        }

        /// <summary>
        /// 最終的な値を返す
        /// キャンセルされても例外を投げてくる
        /// </summary>
        public static Task<T> ToTask<T>(
            this IObservable<T> observable,
            CancellationToken ct = default(CancellationToken),
            bool noThrowOnCanceled = false)
        {
            
            // Ends early, so nothing is subscribed for a token that is already cancelled.
            if (ct.IsCancellationRequested)
            {
                return noThrowOnCanceled ? Task.FromResult<T>(default!) : Task.FromException<T>(new TaskCanceledException());
            }

            var tcs = new TaskCompletionSource<T>();
            var task = tcs!.Task; // tcsがnullになってるから最初にTaskを取得
            var subscription = null as IDisposable;
            var cancelSubscription = null as IDisposable;

            // Each OnNext overwrites result, so completion delivers the last value: for 1, 2, 3
            // and then completion the task gets 3, and an empty sequence gives default(T).
            T result = default!;
            subscription = observable.Subscribe(x =>
            {
                result = x;
            }, e =>
            {
                // Interlocked.Exchange lets the error, completion and cancel paths race: whichever
                // runs first takes each disposable, and later paths see null and skip it. Setting
                // tcs to null afterwards turns any later path into a no-op.
                Interlocked.Exchange(ref subscription, null)?.Dispose();
                Interlocked.Exchange(ref cancelSubscription, null)?.Dispose();
                tcs?.TrySetException(e);
                tcs = null;
            }, () =>
            {
                Interlocked.Exchange(ref subscription, null)?.Dispose();
                Interlocked.Exchange(ref cancelSubscription, null)?.Dispose();
                tcs?.TrySetResult(result);
                tcs = null;
            });

            // CancellationToken.None can never be cancelled, so no registration is made and only
            // the source can end the task.
            if (ct != CancellationToken.None)
            {
                if (ct.IsCancellationRequested)
                {
                    // 上で除外しているのでここに来るのはレアケース。
                    Interlocked.Exchange(ref subscription, null)?.Dispose();
                    // Only the subscription is released here, since cancelSubscription is never
                    // assigned on this path.
                    if (noThrowOnCanceled) tcs?.TrySetResult(default!);
                    else tcs?.TrySetCanceled();
                    tcs = null;
                }
                else
                {
                    // If the token is cancelled during Register, the callback runs synchronously
                    // before the registration is stored and finds cancelSubscription null; the
                    // completed-task check below then disposes the registration that is assigned
                    // afterwards.
                    cancelSubscription = ct.Register(() =>
                    {
                        Interlocked.Exchange(ref subscription, null)?.Dispose();
                        Interlocked.Exchange(ref cancelSubscription, null)?.Dispose();
                        if (noThrowOnCanceled) tcs?.TrySetResult(default!);
                        else tcs?.TrySetCanceled();
                        tcs = null;
                    });
                }
            }

            // subscription済みの場合はCompletedやErrorで必ずDisposeが走る（ObserveOnでスケジューリング経由の処理の場合も完了状態になったのを観測できる）。
            // （完了状態になっていたら）それらの場合は内容をActionの外に漏れないので、Subscribeの後のif文でチェックしてDisposeが必要ならDisposeする。
            if (task.IsCompleted)
            {
                // A cancel registration made after the task had already completed is also released
                // here, because the completion path ran before that registration existed.
                Interlocked.Exchange(ref subscription, null)?.Dispose();
                Interlocked.Exchange(ref cancelSubscription, null)?.Dispose();
            }

            return task;
        }
        
        /// <summary>
        /// Observableを購読して、CancellationTokenを返します。
        /// （Observableがnextもしくはcompletedした時にキャンセルされるCancellationToken）
        /// </summary>
        /// <param name="observable">このObservableのnextもしくはcompletedタイミングでCTがキャンセルされます。</param>
        /// <param name="ct">ここで指定するCancellationTokenが外部からキャンセルされたとき、subscriptionがDisposeされ監視が片付きます。</param>
        /// <returns>この開放可能なCTを返します。Disposeすることで監視を片付けて返されたCTもキャンセルします。</returns>
        public static SubscribedCancellationToken ToCancellationToken<T>(this IObservable<T> observable, CancellationToken ct = default)
        {
            // Only OnNext cancels the token, since no completion handler is passed; a source that
            // completes without a value leaves the token uncancelled until Dispose. Repeated
            // values call Cancel again, which has no further effect.
            var cts = ct.ToCancellationTokenSourceOneWay();
            var subscription = observable.Subscribe(_ => cts.Cancel());

            return new SubscribedCancellationToken(subscription, cts);
        }

        /// <summary>
        /// Observableを購読して、CancellationTokenを返す機構。
        /// </summary>
        public struct SubscribedCancellationToken : IDisposable
        {
            /// <summary>
            /// Disposeされるまでは指定したObservableの初値がくるときにキャンセルされるCancellationToken
            /// Disposeされた後はキャンセルする。
            /// </summary>
            public CancellationToken CancellationToken => _cancellationTokenSource.Token;
            private readonly IDisposable _subscription;
            private readonly CancellationTokenSource _cancellationTokenSource;

            /// <param name="subscription">購読状態。外側にきたObservable#Tの購読状態</param>
            internal SubscribedCancellationToken(IDisposable subscription, CancellationTokenSource cancellationTokenSource)
            {
                _subscription = subscription;
                _cancellationTokenSource = cancellationTokenSource;
            }

            /// <summary>
            /// 購読状態を破棄し、返したCancellationTokenをキャンセルする。
            /// </summary>
            public void Dispose()
            {
                // Unsubscribes and then cancels, so a token that is still pending at Dispose ends
                // up cancelled whether or not a value ever arrived.
                _subscription.Dispose();
                _cancellationTokenSource.Cancel();
            }
        }
    }
}
