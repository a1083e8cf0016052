/*
 * Adapts an Action<T> into an IUpdatable<T>. After Dispose, Update returns without invoking the
 * action, and the explicit interface method forwards to the public Update.
 */
using System;

namespace WelneLio.Updatables
{
    public class DelegateUpdatable<T> : IUpdatable<T>, IDisposable
    {
        private Action<T> _update;

        public bool IsDisposed { get; private set; }

        public DelegateUpdatable(Action<T> update)
        {
            _update = update ?? throw new ArgumentNullException(nameof(update));
        }

        public void Dispose()
        {
            IsDisposed = true;
        }

        public void Update(in T data)
        {
            if (IsDisposed) return;
            _update(data);
        }

        void IUpdatable<T>.Update(in T data) => Update(data);
    }
}
