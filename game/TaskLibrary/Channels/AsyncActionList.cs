/*
 * Keeps async callbacks that can be added and removed without locks, then invoked one after
 * another or all at once. Add and Remove build a new array and swap it in with a
 * compare-and-exchange, retrying from the newer array if another thread swapped first. The
 * invokers read the array once, so a change made during a call does not affect the call already
 * under way.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using SystemAsync;

namespace TaskLibrary.Channels {
	internal struct AsyncActionList<T> {
		public AsyncAction<T>[] _actions;

		public bool HasAny => _actions?.Length > 0;

		public void Dispose() => _actions = null;

		public void Add(AsyncAction<T> action) {
			for (var array = _actions;;) {
				var before = array;
				var after = before == null ? new[] { action } : before.Append(action).ToArray();
				array = Interlocked.CompareExchange(ref _actions, after, before);
				if (array == before) break;
			}
		}
		public void Remove(AsyncAction<T> action) {
			for (var array = _actions;;) {
				var before = array;
				// Drops every entry that compares equal to action, so duplicates leave together; a
				// null list stays null.
				var after = before?.Where(x => x != action).ToArray();
				array = Interlocked.CompareExchange(ref _actions, after, before);
				if (array == before) break;
			}
		}

		public async Task InvokeSequentialAsync(T args, CancellationToken ct) {
			var list = _actions;
			if (list == null || list.Length == 0) return;
			foreach (var x in list) {
				await x.Invoke(args, ct);
			}
		}

		public Task InvokeParallelAsync(T args, CancellationToken ct) {
			var array = _actions;
			if (array == null || array.Length == 0) return Task.CompletedTask;
			// Starts every callback at once and completes when all have finished.
			return Task.WhenAll(array.Select(x => x.Invoke(args, ct)));
		}
	}

	internal static class AsyncActionListExtensions {
		internal static Task InvokeAsync<T>(this AsyncActionList<T> list, InvocationMode mode, T args, CancellationToken ct)
			=> mode == InvocationMode.Sequential
			? list.InvokeSequentialAsync(args, ct)
			: list.InvokeParallelAsync(args, ct)
			;
	}
}
