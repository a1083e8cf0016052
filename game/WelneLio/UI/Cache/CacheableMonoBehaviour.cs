/*
 * Gives a pooled component a cancellation token and a disposable bag that last for one take-out.
 * Initialize creates the token source, and Dispose, which ContentCache.ReleaseContent calls,
 * cancels the token and disposes everything registered.
 */
using System;
using System.Reactive.Disposables;
using System.Threading;
using WelneLio.UI.Controls;

namespace WelneLio.UI.Cache
{
    /// <summary>
    /// Release時にInitialize後に取得した参照を解放します。
    /// 
    /// IInitializable.Initialize is called by the content cache each time the content is taken out.
    /// </summary>
    public class CacheableMonoBehaviour : TypedMonoBehaviour, IDisposable, IInitializable, ICancellationTokenSource
    {
        private CompositeDisposable _disposables;
        private CancellationTokenSource _cts;

        protected CompositeDisposable OnReleaseDisposables => _disposables ?? (_disposables = new CompositeDisposable());

        /// <summary>
        /// Before the first Initialize and after a release this is the default token, which never
        /// cancels.
        /// </summary>
        public CancellationToken CancelOnRelease => _cts?.Token ?? default;

        CancellationToken ICancellationTokenSource.CancellationToken => CancelOnRelease;

        void IDisposable.Dispose()
        {
            var cts = _cts;
            _cts = null;
            cts.Cancel();

            _disposables?.Dispose();
            _disposables = null;
        }

        void IInitializable.Initialize()
        {
            // A second Initialize without a release in between throws.
            if (_cts != null)
                throw new InvalidOperationException("can not initialize twice");

            _cts = new CancellationTokenSource();
        }
    }
}
