using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// An event whose handlers return tasks.
    /// </summary>
    public interface IAsyncEvent<T>
    {
        IDisposable Subscribe(Func<object, T, Task> handler);
    }

    /// <summary>
    /// Handlers of an async event, awaited one after another in subscription order.
    /// </summary>
    public class AsyncHandlerList<T> : IAsyncEvent<T>, IDisposable
    {
        private List<Func<object, T, Task>> _handlers = new List<Func<object, T, Task>>();

        public IDisposable Subscribe(Func<object, T, Task> handler)
        {
            _handlers?.Add(handler);
            return System.Reactive.Disposables.Disposable.Create(() => _handlers?.Remove(handler));
        }

        public async Task InvokeAsync(object sender, T args)
        {
            if (_handlers == null) return;
            foreach (var handler in _handlers.ToArray())
                await handler(sender, args);
        }

        public void Dispose() => _handlers = null;
    }
}
