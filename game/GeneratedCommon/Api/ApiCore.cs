using System;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Api
{
    /// <summary>
    /// API 呼び出しの共通部分。クライアントへ POST し、要求と応答を Requesting / Responded に流す。
    /// exclusive な呼び出しは、実行中の呼び出しが終わるのを待ってから単独で実行する。
    /// </summary>
    public class ApiCore : IMessageChannel, IDisposable
    {
        private readonly SemaphoreSlim _exclusive;
        private readonly bool _usesAsyncEvent;
        private readonly Subject<ApiClientMessage> _requesting = new Subject<ApiClientMessage>();
        private readonly Subject<ApiClientMessage> _responded = new Subject<ApiClientMessage>();
        private readonly object _lock = new object();
        private int _running;
        private TaskCompletionSource<bool> _idle;

        public ApiCore(ApiClientBase client, SemaphoreSlim semaphoreSlim = null, bool usesAsyncEvent = false)
        {
            Client = client;
            _exclusive = semaphoreSlim ?? new SemaphoreSlim(1, 1);
            _usesAsyncEvent = usesAsyncEvent;
        }

        public ApiClientBase Client { get; }

        public IObservable<ApiClientMessage> Requesting => _requesting;

        public IObservable<ApiClientMessage> Responded => _responded;

        public async Task<TRes> Post<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, bool exclusive, CancellationToken ct)
        {
            // exclusive の実行中は、通常の呼び出しもここで待つ
            await _exclusive.WaitAsync(ct).ConfigureAwait(false);
            Task idle = null;
            lock (_lock)
            {
                if (!exclusive) _running++;
                else if (_running > 0) idle = (_idle = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously)).Task;
            }
            if (!exclusive) _exclusive.Release();
            try
            {
                if (idle != null) await idle.ConfigureAwait(false);
                Raise(_requesting);
                var res = (TRes)await Client.Post(methodName, relativeUrl, arg, typeof(TReq), typeof(TRes), isSecure, null, ct, null).ConfigureAwait(false);
                Raise(_responded);
                return res;
            }
            finally
            {
                if (exclusive) _exclusive.Release();
                else lock (_lock) { if (--_running == 0) _idle?.TrySetResult(true); }
            }
        }

        private void Raise(Subject<ApiClientMessage> subject)
        {
            if (_usesAsyncEvent) Task.Run(() => subject.OnNext(new ApiClientMessage()));
            else subject.OnNext(new ApiClientMessage());
        }

        public void Dispose()
        {
            _requesting.OnCompleted();
            _responded.OnCompleted();
        }
    }
}
