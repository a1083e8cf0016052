using System;
using System.Collections;
using System.Threading;
using GeneratedCommon.Tasks;
using UnityEngine;

namespace WelneLio.Timer
{
    /// <summary>
    /// Calls an update on the main thread at an interval of game time until it answers Stop or the
    /// returned handle is disposed.
    /// </summary>
    public static class IntervalUpdater
    {
        public static IDisposable Start(Action update, TimeSpan interval, bool isUpdatingFirst = true)
            => Start(() => { update(); return IntervalUpdateOptions.Continue; }, interval, isUpdatingFirst);

        /// <summary>
        /// With isUpdatingFirst the first update runs on the next frame, otherwise after one
        /// interval. A throwing update ends the timer and is reported.
        /// </summary>
        public static IDisposable Start(Func<IntervalUpdateOptions> update, TimeSpan interval, bool isUpdatingFirst = true)
        {
            var cts = new CancellationTokenSource();
            SingletonBehaviour<TaskHelperBehaviour>.Instance.StartCoroutineAsTask(Loop(update, interval, isUpdatingFirst), cts.Token).FireAndForget();
            return System.Reactive.Disposables.Disposable.Create(cts.Cancel);
        }

        private static IEnumerator Loop(Func<IntervalUpdateOptions> update, TimeSpan interval, bool isUpdatingFirst)
        {
            var wait = (float)interval.TotalSeconds;
            if (!isUpdatingFirst) yield return new WaitForSeconds(wait);
            while (update() == IntervalUpdateOptions.Continue)
                yield return new WaitForSeconds(wait);
        }
    }
}
