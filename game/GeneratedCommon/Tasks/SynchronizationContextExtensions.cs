using System;
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
	public static class SynchronizationContextExtensions
	{
		/// <summary>
		/// Runs func on the context (always posted, even from the context itself) and completes with
		/// its result, fault or cancellation.
		/// </summary>
		public static Task<T> PostAsync<T>(this SynchronizationContext context, Func<Task<T>> func)
		{
			var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			context.Post(async _ =>
			{
				try { tcs.TrySetResult(await func()); }
				catch (OperationCanceledException e) { tcs.TrySetCanceled(e.CancellationToken); }
				catch (Exception e) { tcs.TrySetException(e); }
			}, null);
			return tcs.Task;
		}
	}
}
