using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
	/// <summary>
	/// Completes with the first element that TryGetResult accepts. Completion of the source before
	/// that, or the token, cancels it (or gives default with noThrowOnCancel).
	/// </summary>
	public abstract class FirstToTaskObservable<TArg, TResult> : IObserver<TArg>
	{
		private readonly IObservable<TArg> _observable;
		private readonly CancellationToken _ct;
		private readonly bool _noThrowOnCancel;
		private TaskCompletionSource<TResult> _tcs;
		private IDisposable _subscription;
		private CancellationTokenRegistration _ctr;

		protected FirstToTaskObservable(IObservable<TArg> observable, CancellationToken ct, bool noThrowOnCancel)
		{
			_observable = observable;
			_ct = ct;
			_noThrowOnCancel = noThrowOnCancel;
		}

		/// <summary>
		/// Subscribes on first access, so a subclass constructor has run before any element arrives.
		/// </summary>
		public Task<TResult> Task
		{
			get
			{
				if (_tcs != null) return _tcs.Task;
				_tcs = new TaskCompletionSource<TResult>();
				_ctr = _ct.Register(OnCompleted);
				var subscription = _observable.Subscribe(this);
				if (_tcs.Task.IsCompleted) subscription.Dispose();
				else _subscription = subscription;
				return _tcs.Task;
			}
		}

		public TaskAwaiter<TResult> GetAwaiter() => Task.GetAwaiter();

		protected abstract bool TryGetResult(TArg arg, out TResult result, out Exception exception);

		public void OnNext(TArg value)
		{
			if (!TryGetResult(value, out var result, out var exception)) return;
			if (exception != null ? _tcs.TrySetException(exception) : _tcs.TrySetResult(result)) Release();
		}

		public void OnError(Exception error)
		{
			if (_tcs.TrySetException(error)) Release();
		}

		public void OnCompleted()
		{
			if (_noThrowOnCancel ? _tcs.TrySetResult(default) : _tcs.TrySetCanceled(_ct)) Release();
		}

		private void Release()
		{
			_ctr.Dispose();
			_subscription?.Dispose();
		}
	}
}
