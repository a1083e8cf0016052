/*
 * Continuation helpers over Task. OnSuccess and OnSuccessWithTask await the task first, so a fault
 * or cancellation propagates and skips the handler. OnError handles exceptions of type TEx,
 * whether thrown directly or as the inner exception of an AggregateException. Then runs its
 * continuation after any outcome and swallows the task's exception; ThenWithTask does the same but
 * reports the exception first. ThrowIfFaulted rethrows faults but lets cancellation end quietly.
 */
using GeneratedCommon.ApplicationModel;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;

namespace GeneratedCommon.Tasks
{
	public static class TaskExtensions
	{
		public static async Task OnSuccess(this Task t, Action succesHandler)
		{
			await t;
			succesHandler();
		}

		public static async Task OnSuccess<T>(this Task<T> t, Action<T> succesHandler)
		{
			T r = await t;
			succesHandler(r);
		}

		public static async Task<T> OnSuccess<T>(this Task t, Func<T> succesHandler)
		{
			await t;
			return succesHandler();
		}

		public static async Task<U> OnSuccess<T, U>(this Task<T> t, Func<T, U> succesHandler)
		{
			T r = await t;
			return succesHandler(r);
		}

		public static async Task OnSuccessWithTask(this Task t, Func<Task> succesHandler)
		{
			await t;
			await succesHandler();
		}

		public static async Task OnSuccessWithTask<T>(this Task<T> t, Func<T, Task> succesHandler)
		{
			T r = await t;
			await succesHandler(r);
		}

		public static async Task<T> OnSuccessWithTask<T>(this Task t, Func<Task<T>> succesHandler)
		{
			await t;
			return await succesHandler();
		}

		public static async Task<U> OnSuccessWithTask<T, U>(this Task<T> t, Func<T, Task<U>> succesHandler)
		{
			T r = await t;
			return await succesHandler(r);
		}

		public static async Task OnError<TEx>(this Task t, Action<TEx> a) where TEx : Exception
		{
			try
			{
				await t;
			}
			catch (AggregateException ex)
			{
				// Only the first inner exception is checked; any other AggregateException is
				// rethrown unchanged.
				if (ex.InnerException is TEx)
					a((TEx)ex.InnerException);
				else
					throw;
			}
			catch (TEx ex)
			{
				a(ex);
			}
		}

		public static async Task<T> OnError<T, TEx>(this Task<T> t, Action<TEx> a) where TEx : Exception
		{
			try
			{
				return await t;
			}
			catch (AggregateException ex)
			{
				if (ex.InnerException is TEx)
				{
					a((TEx)ex.InnerException);
					// After the handler runs, the caller gets default(T) instead of a result.
					return default(T);
				}

				throw;
			}
			catch (TEx ex)
			{
				a(ex);
				return default(T);
			}
		}

		public static void ThrowIfException(this Task t)
		{
			// Throws the AggregateException wrapper, not its inner exception, keeping the original
			// stack trace.
			if (t.Exception != null)
				ExceptionDispatchInfo.Capture(t.Exception).Throw();
		}

		public static void ThrowIfException(this Task t, Func<Task, bool> check)
		{
			if (t.Exception != null && check(t))
				ExceptionDispatchInfo.Capture(t.Exception).Throw();
		}

		public static async Task Then(this Task task, Action<Task> continuation)
		{
			try
			{
				await task;
			}
			catch
			{
			}

			// The continuation gets the original task so it can read its Status or Exception
			// itself.
			continuation(task);
		}

		public static async Task<U> Then<U>(this Task task, Func<Task, U> continuation)
		{
			try
			{
				await task;
			}
			catch
			{
			}

			return continuation(task);
		}

		public static async Task Then<T>(this Task<T> task, Action<Task<T>> continuation)
		{
			try
			{
				await task;
			}
			catch
			{
			}

			continuation(task);
		}

		public static async Task<U> Then<T, U>(this Task<T> task, Func<Task<T>, U> continuation)
		{
			try
			{
				await task;
			}
			catch
			{
			}

			return continuation(task);
		}

		public static async Task ThenWithTask(this Task task, Func<Task, Task> continuation)
		{
			try
			{
				await task;
			}
			catch (Exception ex)
			{
				Application.Current.ReportUnhandledException(ex);
			}

			await continuation(task);
		}

		public static async Task ThenWithTask<T>(this Task<T> task, Func<Task<T>, Task> continuation)
		{
			try
			{
				await task;
			}
			catch (Exception ex)
			{
				Application.Current.ReportUnhandledException(ex);
			}

			await continuation(task);
		}

		public static async Task<U> ThenWithTask<U>(this Task task, Func<Task, Task<U>> continuation)
		{
			try
			{
				await task;
			}
			catch (Exception ex)
			{
				Application.Current.ReportUnhandledException(ex);
			}

			return await continuation(task);
		}

		public static async Task<U> ThenWithTask<T, U>(this Task<T> task, Func<Task<T>, Task<U>> continuation)
		{
			try
			{
				await task;
			}
			catch (Exception ex)
			{
				Application.Current.ReportUnhandledException(ex);
			}

			return await continuation(task);
		}

		public static async Task ThrowIfFaulted(this Task task)
		{
			try
			{
				await task;
			}
			catch
			{
				// A cancelled task throws on await but is not faulted, so the exception is dropped
				// and the returned task completes normally.
				if (task.IsFaulted)
					throw;
			}
		}

		public static async Task ThrowIfFaulted<T>(this Task<T> task)
		{
			try
			{
				await task;
			}
			catch
			{
				if (task.IsFaulted)
					throw;
			}
		}

		public static async Task SequentialWhenAll(
			this IEnumerable<AsyncAction> tasks,
			CancellationToken ct = default)
		{
			foreach (var t in tasks)
			{
				// Each delegate finishes before the next starts; the token is checked after each
				// step, so cancellation stops the sequence even when a delegate ignores ct. An
				// empty sequence completes at once.
				await t(ct);
				ct.ThrowIfCancellationRequested();
			}
		}

		public static async void FireNoThrow<T>(this Task<T> task, Action<Task<T>> onComplete)
		{

			if (task != null)
				await task.NoThrow(true);

			// onComplete runs only for a null task, which is passed on as null, or one that ran to
			// completion.
			if (task == null || task.Status == TaskStatus.RanToCompletion)
				onComplete(task);
		}

		public static void PropagateTo<T>(this Task<T> task, TaskCompletionSource<T> tcs) =>
			task.ContinueWith((t) =>
			{
				// TrySet calls leave an already completed tcs unchanged. A fault hands over the
				// whole AggregateException, so awaiting tcs.Task throws that wrapper.
				if (t.IsCanceled)
					tcs.TrySetCanceled();
				else if (t.Exception != null)
					tcs.TrySetException(t.Exception);
				else
					tcs.TrySetResult(t.Result);
			}, TaskContinuationOptions.ExecuteSynchronously);
	}
}
