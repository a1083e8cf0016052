/*
 * Extension helpers that register disposables or cleanup actions on a CompositeDisposable, so that
 * one Dispose of the composite releases them all together. CreateLinkedCancellationToken builds on
 * the Action overload: the action it registers cancels a fresh token source.
 */
using System;
using System.Reactive.Disposables;
using System.Threading;

namespace GeneratedCommon.Common
{
    /// <summary>
    /// System.Reactive.DisposableのExtensions
    /// </summary>
    public static class CompositeDisposableExtensions
    {
        public static void Add(this CompositeDisposable x, params IDisposable[] items)
        {
            foreach (var item in items) x.Add(item);
        }

        /// <summary>
        /// 渡したCompositeDisposableにこのDisposableを登録する
        /// </summary>
        /// <param name="item"></param>
        /// <param name="composite"></param>
        public static void AddTo(this IDisposable item, CompositeDisposable composite) => composite.Add(item);

        public static void Add(this CompositeDisposable x, Action dispose)
        {
            x.Add(Disposable.Create(dispose));
        }

        /// <summary>
        /// CompositeDisposableがDisposeされたときにキャンセルされるCancellationTokenを返す
        /// </summary>
        public static CancellationToken CreateLinkedCancellationToken(this CompositeDisposable x)
        {
            var cts = new CancellationTokenSource();
            // If the composite is already disposed, CompositeDisposable disposes a newly added
            // item at once, so the returned token comes back already cancelled.
            x.Add(() => cts.Cancel());
            return cts.Token;
        }
    }
}
