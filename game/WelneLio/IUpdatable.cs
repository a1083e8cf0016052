/*
 * An object updated per call to Update, which reports whether it is disposed.
 */
using System;

namespace WelneLio
{
    public interface IUpdatable : IDisposable
    {
        void Update();
        bool IsDisposed { get; }
    }
}
