using System;
using System.Threading;
using System.Threading.Tasks;

namespace SystemAsync
{
	public static class SynchronizationContextExtensions
	{
		/// <summary>
		/// コンテキストが null か現在のものならその場で実行し、それ以外なら Post する
		/// </summary>
		public static void PostIfNotCurrent(this SynchronizationContext context, Action action)
		{
			if (context == null || context == SynchronizationContext.Current)
				action();
			else
				context.Post(_ => action(), null);
		}

		/// <summary>
		/// コンテキストが null か現在のものならその場で実行し、それ以外なら Post して完了を待つ
		/// </summary>
		public static Task<T> PostIfNotCurrentAsync<T>(this SynchronizationContext context, Func<Task<T>> func)
		{
			if (context == null || context == SynchronizationContext.Current)
				return func();
			var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			context.Post(async _ => {
				try { tcs.TrySetResult(await func()); }
				catch (OperationCanceledException e) { tcs.TrySetCanceled(e.CancellationToken); }
				catch (Exception e) { tcs.TrySetException(e); }
			}, null);
			return tcs.Task;
		}
	}
}
