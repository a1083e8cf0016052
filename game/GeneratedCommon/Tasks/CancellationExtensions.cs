using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
	public static class CancellationExtensions
	{
		/// <summary>
		/// The token cancels the returned source, never the other way round.
		/// </summary>
		public static CancellationTokenSource ToCancellationTokenSourceOneWay(this CancellationToken ct) =>
			CancellationTokenSource.CreateLinkedTokenSource(ct);

		/// <summary>
		/// Any of the tokens cancels the returned source; cancelling it touches none of them.
		/// </summary>
		public static CancellationTokenSource ToCancellationTokenSourceOneWay(this CancellationToken[] cts) =>
			CancellationTokenSource.CreateLinkedTokenSource(cts);

		public static void CancelAndDispose(this CancellationTokenSource cts)
		{
			cts.Cancel();
			cts.Dispose();
		}

		/// <summary>
		/// Cancelling the token cancels the completion source's task.
		/// </summary>
		public static CancellationTokenRegistration Register<T>(this CancellationToken ct, TaskCompletionSource<T> tcs) =>
			ct.Register(() => tcs.TrySetCanceled(ct));
	}
}
