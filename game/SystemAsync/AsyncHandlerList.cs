using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SystemAsync
{
	/// <summary>
	/// 非同期イベント。（Subscribe で登録したハンドラーが発火のたびに待たれる）
	/// </summary>
	public interface IAsyncEvent<T>
	{
		IDisposable Subscribe(Func<object, T, Task> handler);
	}

	/// <summary>
	/// 非同期ハンドラーのリスト。InvokeAsync は登録順に一つずつハンドラーを待つ。
	/// </summary>
	public class AsyncHandlerList<T> : IAsyncEvent<T>, IDisposable
	{
		private List<Func<object, T, Task>> _handlers = new List<Func<object, T, Task>>();

		public IDisposable Subscribe(Func<object, T, Task> handler)
		{
			lock (_handlers) _handlers.Add(handler);
			return new ActionDisposable(() => { lock (_handlers) _handlers.Remove(handler); });
		}

		public async Task InvokeAsync(object sender, T args)
		{
			Func<object, T, Task>[] handlers;
			lock (_handlers) handlers = _handlers.ToArray();
			foreach (var x in handlers)
				await x(sender, args);
		}

		public void Dispose()
		{
			lock (_handlers) _handlers.Clear();
		}
	}
}
