/*
 * Disposable object updated with data of type T, passed by readonly reference.
 */
using System;

namespace WelneLio.Updatables
{
    public interface IUpdatable<T> : IDisposable
    {
        void Update(in T data);
        bool IsDisposed { get; }
    }
}
