/*
 * Extension methods that run tasks without awaiting them and send any failure to
 * Application.Current.ReportUnhandledException. FireAndForget on a Task attaches a synchronous
 * continuation; the ValueTask forms are async void and catch around the await. Fire on Task calls
 * onComplete only when the task is null or ran to completion, so a cancelled task gets neither a
 * report nor a callback. Fire on ValueTask<T> always calls onComplete, passing the result or the
 * exception.
 */
using GeneratedCommon.ApplicationModel;
using System;
using System.Reactive;
using System.Threading.Tasks;
using System.Reactive.Linq;
using System.Reactive.Disposables;

namespace GeneratedCommon.Tasks
{
	public static class TaskApplicationExtensions
	{
		/// <summary>
		/// Binding the extension method to a null receiver gives one cached delegate that every
		/// FireAndForget call reuses.
		/// </summary>
		private static readonly Action<Task> _checkException = ((object)null).CheckException;

		private static void CheckException(this object dummy, Task t)
		{
			if (t.Exception != null)
				Application.Current.ReportUnhandledException(t.Exception);
		}

		public static void FireAndForget(this Task task)
		{
			if (task == null)
				return;

			task.ContinueWith(_checkException, TaskContinuationOptions.ExecuteSynchronously);
		}

		public static async void FireAndForget(this ValueTask task)
		{
			try
			{
				await task;
			}
			catch (Exception ex)
			{
				Application.Current.ReportUnhandledException(ex);
			}
		}

		public static async void FireAndForget<T>(this ValueTask<T> task)
		{
			try
			{
				await task;
			}
			catch (Exception ex)
			{
				Application.Current.ReportUnhandledException(ex);
			}
		}

		public static async void Fire(this Task task, Action<Task> onComplete)
		{
			Exception ex = null;

			// The continuation returns t.Exception instead of throwing, so this await never
			// throws; a cancelled task yields null here.
			if (task != null)
				ex = await task.ContinueWith(t => t.Exception, TaskContinuationOptions.ExecuteSynchronously);

			if (ex != null)
				Application.Current.ReportUnhandledException(ex);
			else if (task == null || task.Status == TaskStatus.RanToCompletion)
				onComplete(task);
		}

		public static async void Fire<T>(this Task<T> task, Action<Task<T>> onComplete)
		{
			Exception ex = null;

			if (task != null)
				ex = await task.ContinueWith(t => t.Exception, TaskContinuationOptions.ExecuteSynchronously);

			if (ex != null)
				Application.Current.ReportUnhandledException(ex);
			else if (task == null || task.Status == TaskStatus.RanToCompletion)
				onComplete(task);
		}

		public static async void Fire<T>(this ValueTask<T> task, Action<T, Exception> onComplete)
		{
			try
			{
				T result = await task;
				onComplete(result, null);
			}
			catch (Exception ex)
			{
				Application.Current.ReportUnhandledException(ex);
				// onComplete runs after the report, so the callback sees default and the
				// exception.
				onComplete(default(T), ex);
			}
		}
	}
}
