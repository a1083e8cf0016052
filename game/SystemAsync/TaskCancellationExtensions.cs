using System;
using System.Linq;
using System.Threading.Tasks;

namespace SystemAsync
{
	public static class TaskCancellationExtensions
	{
		/// <summary>
		/// キャンセルされたか、OperationCanceledException だけで失敗したか。（AggregateException の中も辿る）
		/// </summary>
		public static bool IsCanceledRecursively(this Task task)
			=> task.IsCanceled || task.IsFaulted && IsCancellation(task.Exception);

		static bool IsCancellation(Exception e)
			=> e is OperationCanceledException || e is AggregateException a && a.InnerExceptions.Count > 0 && a.InnerExceptions.All(IsCancellation);
	}
}
