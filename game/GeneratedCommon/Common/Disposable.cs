/*
 * Two IDisposable helpers: a shared EmptyDisposable whose Dispose does nothing, and a struct
 * ActionDisposable that runs its stored delegate each time Dispose is called.
 */
using System;

namespace GeneratedCommon.Common
{
    /// <summary>
    /// 空しか返さないDisposable
    /// </summary>
    public class EmptyDisposable : IDisposable
    {
        private EmptyDisposable()
        {
        }
        void IDisposable.Dispose()
        {
        }

        public static IDisposable Instance { get; } = new EmptyDisposable();
    }

    /// <summary>
    /// デリゲートを使ったIDisposableの実装。（Dispose時に渡された関数が呼ばれる）
    /// </summary>
    public struct ActionDisposable : IDisposable
    {
        public bool IsNull => _dispose == null;
        private Action? _dispose;

        /// <summary>
        /// Built by the default constructor, so IsNull is true for it.
        /// </summary>
        public static readonly ActionDisposable Null = new ActionDisposable();

        public ActionDisposable(Action dispose)
        {
            _dispose = dispose;
        }
        public void Dispose() => _dispose!();
    }
}
