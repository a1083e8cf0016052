/*
 * Turns the Unity lifecycle messages of a view into awaitable virtual hooks and holds back
 * data-context assignment until initialization is complete. Awake starts AwakeAsync. Start runs
 * StartAsync, waits for any unfinished AwakeAsync, calls OnInitialized and completes
 * InitializedTask. SetDataContextAsync also awaits the context's own InitializeAsync, then the
 * DataContextChangedAsync handlers, then OnDataContextChangedAsync. OnDestroy cancels the pending
 * sources and CancelOnDestroy before running OnDestroyAsync. Background tasks go through
 * FireAndForget, which reports their faults to the application.
 */
namespace WelneLio.UI.Controls
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using GeneratedCommon.ApplicationModel;
    using GeneratedCommon.Tasks;
    using WelneLio;
    using WelneLio.ComponentModel;
    using SystemAsync;
    using Task = System.Threading.Tasks.Task;

    public abstract class AsyncFrameworkElement : FrameworkElement
    {
        #region InitializeDataContext
        /// <summary>DataContextが初期化中ならOnDataContextChangedAsyncの呼び出しをOnInitialized後まで遅延します。</summary>
        /// <remarks>委譲せず仮想メソッドで実装していますが引数の無いパターンであれば委譲で書くこともできます。</remarks>
        protected virtual Task OnDataContextChangedAsync(CancellationToken ct) => Task.CompletedTask;
        #endregion

        #region InitializedTask
        private bool _initializeTaskCompleted = false;
        public Task InitializedTask
        {
            get
            {
                if (_initializeTaskCompleted)
                {
                    return Task.CompletedTask;
                }
                else
                {
                    // Before that, one completion source is created on first request and shared by
                    // every caller. StartPrivate resolves it, or OnDestroyPrivate cancels it, so
                    // awaiters see a cancelled task if the object is destroyed first.
                    return (_initialized ?? (_initialized = new TaskCompletionSource<object>())).Task;
                }
            }
        }
        #endregion

        #region OnInitializedAsync
        protected virtual void OnInitialized(CancellationToken ct)
        {
        }
        #endregion

        #region SetDataContextAsync / DataContext / DataContextAsync / DataContextChangedAsync
        private object _dataContextCandidate;
        public override object DataContext
        {
            get
            {
                return base.DataContext;
            }
            set
            {
                // A null value is ignored while the held candidate is also null, so an initial or
                // repeated null schedules nothing.
                if (value is null && _dataContextCandidate is null)
                    return;
                // The deferred callback reads this field when it runs, so only the last value set
                // before initialization takes effect. E.g. setting A then B applies B, and the
                // second callback finds B already set.
                _dataContextCandidate = value;

                if (InitializedTask.IsCompleted)
                    base.DataContext = _dataContextCandidate;
                else
                    InitializedTask.Fire(_ =>
                    {
                        if (_dataContextCandidate != base.DataContext)
                            base.DataContext = _dataContextCandidate;
                    });
            }
        }

        /// <summary>オブジェクトの構築後、DataContextsオブジェクトに結びつけて初期化を行います。</summary>
        /// <remarks>複数回呼び出すと、前回のDataContextに紐づくリソースを開放して再度初期化処理を行います。</remarks>
        /// <param name="dataContext">初期化するデータコンテキストオブジェクト</param>
        public async Task SetDataContextAsync(object dataContext, CancellationToken ct = default)
        {
            // The context's InitializeAsync runs alongside the wait for initialization. Afterwards
            // InitializedTask is complete, so the assignment below goes straight to the base. If
            // the object was destroyed first, the cancelled InitializedTask makes this await
            // throw.
            await Task.WhenAll(InitializedTask, InitializeDataContextAsync(dataContext));
            ct.ThrowIfCancellationRequested();

            // 基本的にバインド系のイベントを先に処理させる
            DataContext = dataContext;
            await _dataContextChangedAsync.InvokeAsync(this, dataContext);
            ct.ThrowIfCancellationRequested();

            // Each call cancels and disposes the token given to the previous
            // OnDataContextChangedAsync, so work for an older context stops. The new source is
            // linked to CancelOnUnsubscribed, so unsubscribing cancels it as well.
            if (_cancelOnDataContextChanged != null)
            {
                _cancelOnDataContextChanged.Cancel();
                _cancelOnDataContextChanged.Dispose();
            }
            _cancelOnDataContextChanged = CancellationTokenSource.CreateLinkedTokenSource(CancelOnUnsubscribed);

            await OnDataContextChangedAsync(_cancelOnDataContextChanged.Token);
        }

        #region InitializeInternal
        private CancellationTokenSource _cancelOnDataContextChanged;
        private async Task InitializeDataContextAsync(object dataContext)
        {
            if (dataContext is IAsyncInitializable initializable)
                await initializable.InitializeAsync(CancelOnDestroy);
        }
        #endregion

        private readonly AsyncHandlerList<object> _dataContextChangedAsync = new AsyncHandlerList<object>();
        public IAsyncEvent<object> DataContextChangedAsync => _dataContextChangedAsync;
        #endregion

        protected async void FireAndForget(Task task)
        {
            if (task == null)
                return;
            // The continuation yields the AggregateException, or null on success or cancellation,
            // so cancellation is never reported and this await cannot throw.
            var ex = await task.ContinueWith(t => t.Exception, TaskContinuationOptions.ExecuteSynchronously);
            if (ex != null)
            {
                Application.Current.ReportUnhandledException(ex);
            }
        }

        protected void FireAndForget(System.Collections.IEnumerator coroutine)
        {
            if (coroutine == null)
                return;
            FireAndForget(TaskHelper.StartCoroutine(coroutine));
        }

        #region AwakeInternal
        private async Task AwakePrivate()
        {
            var t = AwakeAsync(CancelOnDestroy);
            // A null or already finished AwakeAsync leaves _awaken null, so Start does not wait
            // for it; here only a destroy is turned into cancellation.
            if (t == null || t.IsCompleted)
            {
                CancelOnDestroy.ThrowIfCancellationRequested();
            }
            else
            {
                // This is assigned synchronously inside Awake, before the first await, so
                // StartPrivate, which Unity calls later, finds it.
                _awaken = new TaskCompletionSource<object>();
                try
                {
                    await t;
                }
                catch
                {
                    // A failed awake is reported once, here; the waiting Start ends as cancelled.
                    _awaken?.TrySetCanceled();
                    _awaken = null;
                    throw;
                }
                CancelOnDestroy.ThrowIfCancellationRequested();
                _awaken?.TrySetResult(null);
                _awaken = null;
            }
        }
        private TaskCompletionSource<object> _awaken;
        #endregion

        #region StartInternal
        private async Task StartPrivate()
        {
            // Captured before StartAsync, so StartAsync runs concurrently with an unfinished
            // AwakeAsync and OnInitialized waits for both.
            var awaken = _awaken;

            var t = StartAsync(CancelOnDestroy);
            if (t != null)
                await t;
            if (awaken != null)
                await awaken.Task;

            // If StartAsync throws, the awake fails or the object is destroyed, execution stops
            // before this point and InitializedTask stays pending until OnDestroyPrivate cancels
            // it.
            CancelOnDestroy.ThrowIfCancellationRequested();
            OnInitialized(CancelOnDestroy);
            _initialized?.TrySetResult(null);
            _initializeTaskCompleted = true;
            _initialized = null;
        }
        private TaskCompletionSource<object> _initialized;
        #endregion

        #region DestroyInternal
        /// <summary>オブジェクトの破棄時にキャンセルされます。</summary>
        public CancellationToken CancelOnDestroy => _destoryCts.Token;
        private readonly CancellationTokenSource _destoryCts = new CancellationTokenSource();
        private async Task OnDestroyPrivate()
        {
            // Cancelling the pending sources first ends code awaiting InitializedTask or the awake
            // instead of leaving it waiting.
            _initialized?.TrySetCanceled();
            _awaken?.TrySetCanceled();
            _destoryCts.Cancel();
            var t = OnDestroyAsync();
            if (t != null)
                await t;
            // This runs only after OnDestroyAsync completes, which can be after OnDestroy has
            // returned.
            base.OnDestroy();
            _cancelOnDataContextChanged?.Dispose();
        }
        #endregion

        #region MonoBehavourDispatch
        protected sealed override void Awake()
        {
            base.Awake();
            FireAndForget(AwakePrivate());
        }

        protected virtual Task AwakeAsync(CancellationToken ct) => null;

        protected sealed override void OnDestroy()
        {
            FireAndForget(OnDestroyPrivate());
        }

        protected virtual Task OnDestroyAsync() => null;

        protected sealed override void Start()
        {
            base.Start();
            FireAndForget(StartPrivate());
        }

        protected virtual Task StartAsync(CancellationToken ct) => null;

        protected sealed override void OnEnable()
        {
            Invoke(OnEnableInternal);
            FireAndForget(OnEnableAsync(CancelOnDestroy));
        }

        protected virtual Task OnEnableAsync(CancellationToken ct) => null;

        protected sealed override void OnDisable()
        {
            Invoke(OnDisableInternal);
            FireAndForget(OnDisableAsync(CancelOnDestroy));
        }

        protected virtual Task OnDisableAsync(CancellationToken ct) => null;
        #endregion

        #region Destroy
        /// <summary>UnityEngine.Object.DestoryのMainスレッド以外での呼び出しのリスクをなくす為ラップした物です。</summary>
        public static new void Destroy(UnityEngine.Object obj)
        {
            var tid = System.Threading.Thread.CurrentThread.ManagedThreadId;
            // Managed thread id 1 is treated as the main thread. From any other thread the object
            // is not destroyed; only an error with the caller's stack trace is written through the
            // synchronization context.
            if (!(tid == 1))
            {
                var stacktrace = UnityEngine.StackTraceUtility.ExtractStackTrace();
                var context = SynchronizationContext.Current ?? Application.Current.SynchronizationContext;
                context.PostIfNotCurrent(() =>
                {
                    var name = System.Threading.Thread.CurrentThread.ManagedThreadId == 1 ? obj.name : "(name unavailable)";
                    var type = obj.GetType().Name;
                    System.Diagnostics.Trace.WriteLine($"error: Destroy is called from a non-main thread {tid}, {name}: {type}\r\n{stacktrace}\r\n");
                });
            }
            else
            {
                UnityEngine.Object.Destroy(obj);
            }
        }
        #endregion
    }
}
