/*
 * Turns Unity's frame-based work into awaitable tasks: coroutines, frame and time delays,
 * AsyncOperation, AudioSource and WWW waits, and deferred actions. Nearly every method forwards to
 * one shared TaskHelperBehaviour singleton, which is found or created the first time it is
 * accessed and then runs the coroutines, updatables and polls. Cancellation comes from a
 * CancellationToken and, for some overloads, from a GameObject or Behaviour that is destroyed
 * while the work runs. The DisposeOn and OnNextFrame helpers chain ordinary tasks onto these
 * waits.
 */
using System.Collections;
using System;
using System.Threading.Tasks;
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Threading;
using UniRx.Triggers;
using UniRx;
using GeneratedCommon.Tasks;
using WelneLio.Updatables;

namespace WelneLio
{
    public static class TaskHelper
    {
        public static Task DelayFrame(int frame) => DelayFrame(frame, CancellationToken.None);
        /// <summary>
        /// The frame counting itself is done by FrameCounter, which the helper runs as an updatable
        /// under ct.
        /// </summary>
        public static async Task DelayFrame(int frame, CancellationToken ct)
            => await SingletonBehaviour<TaskHelperBehaviour>.Instance.Run(new FrameCounter(frame), ct);
        /// <summary>
        /// The coroutine stops when obj is destroyed.
        /// </summary>
        public static Task StartTask(this MonoBehaviour obj, IEnumerator iterator) =>
            StartCoroutine(iterator.TakeUntilDestroyed(obj));

        /// <summary>
        /// No token is passed, so only the updatable itself decides when the task ends.
        /// </summary>
        public static Task Run(IUpdatable updatable) =>
            SingletonBehaviour<TaskHelperBehaviour>.Instance.Run(updatable);

        public static ValueTask WaitUntil(Func<object, bool> isActive, object state, CancellationToken ct) =>
            SingletonBehaviour<TaskHelperBehaviour>.Instance.WaitUntil(isActive, state, ct);

        /// <summary>
        /// The op is returned as the task result, so after awaiting it the caller reads progress or
        /// asset fields straight from it.
        /// </summary>
        public static async Task<T> ToTask<T>(this T op) where T: AsyncOperation
        {
            // An operation that has already finished returns without a frame of delay.
            if (op.isDone) return op;
            var tcs = new TaskCompletionSource<T>();
            // Waits only until the coroutine has been posted. tcs completes once the operation
            // finishes.
            await SingletonBehaviour<TaskHelperBehaviour>.Instance.PostCoroutineAsync(ToTaskIterator(op, tcs));
            return await tcs.Task;
        }

        private static IEnumerator ToTaskIterator<T>(T op, TaskCompletionSource<T> tcs) where T: AsyncOperation
        {
            // Yielding an AsyncOperation makes the coroutine resume only after Unity reports the
            // operation done.
            yield return op;
            // TrySetResult does not throw if the task is already completed.
            tcs.TrySetResult(op);
        }

        /// <summary>
        /// This lets code write "await op" for any AsyncOperation, and each await builds a fresh
        /// task through ToTask.
        /// </summary>
        public static TaskAwaiter<T> GetAwaiter<T>(this T op) where T: AsyncOperation => op.ToTask().GetAwaiter();

        public static Task ToTask(this AudioSource source)
        {
            // A destroyed AudioSource (== null) counts as finished, so waiting on it cannot hang.
            return SingletonBehaviour<TaskHelperBehaviour>.Instance.WaitUntil(x => (AudioSource)x == null || !((AudioSource)x).isPlaying, source, CancellationToken.None).AsTask();
        }

        /// <summary>
        /// With this, "await source" waits until playback stops or the source is destroyed.
        /// </summary>
        public static TaskAwaiter GetAwaiter(this AudioSource source) => source.ToTask().GetAwaiter();

        public static Task ToTask(this WWW www)
        {
            // The lambda reads the WWW from the state argument instead of capturing it, in the
            // same way as the AudioSource overload.
            return SingletonBehaviour<TaskHelperBehaviour>.Instance.WaitUntil(x => ((WWW)x).isDone, www, CancellationToken.None).AsTask();
        }

        public static TaskAwaiter GetAwaiter(this WWW www) => www.ToTask().GetAwaiter();

        public static Task StartCoroutine(IEnumerator coroutine, GameObject checkObject = null)
            => StartCoroutine(coroutine, CancellationToken.None, checkObject);

        /// <summary>
        /// Without checkObject, only ct can stop the coroutine.
        /// </summary>
        public static async Task StartCoroutine(
            IEnumerator coroutine, CancellationToken ct, GameObject checkObject = null)
        {
            if (checkObject == null)
            {
                await SingletonBehaviour<TaskHelperBehaviour>
                    .Instance.StartCoroutineAsTask(coroutine, ct);
            }
            else
            {
                var cts = ct.ToCancellationTokenSourceOneWay();
                // Destroying checkObject cancels the coroutine through a linked source, and the
                // caller's token is not cancelled.
                var disposable = checkObject.OnDestroyAsObservable().Subscribe(_ => cts.Cancel());
                try
                {
                    await SingletonBehaviour<TaskHelperBehaviour>
                        .Instance
                        .StartCoroutineAsTask(coroutine, cts.Token);
                }
                finally
                {
                    // The destroy subscription is dropped on every exit path, whether the
                    // coroutine finished, threw or was cancelled.
                    disposable.Dispose();
                    cts.Cancel();
                }
            }
        }

        public static Task<T> StartCoroutine<T>(Func<Action<T>, IEnumerator> coroutine, GameObject checkObject = null)
            => StartCoroutine(coroutine, CancellationToken.None, checkObject);

        /// <summary>
        /// The coroutine factory receives an Action&lt;T&gt; that it calls to report its result,
        /// and the helper turns that value into the task result. Handling of checkObject matches
        /// the non-generic overload.
        /// </summary>
        public static async Task<T> StartCoroutine<T>(
            Func<Action<T>, IEnumerator> coroutine, CancellationToken ct, GameObject checkObject = null)
        {
            if (checkObject == null)
            {
                return await SingletonBehaviour<TaskHelperBehaviour>
                    .Instance.StartCoroutineAsTask(coroutine, ct);
            }
            else
            {
                var cts = ct.ToCancellationTokenSourceOneWay();
                var disposable = checkObject.OnDestroyAsObservable().Subscribe(_ => cts.Cancel());
                try
                {
                    return await SingletonBehaviour<TaskHelperBehaviour>
                        .Instance
                        .StartCoroutineAsTask(coroutine, cts.Token);
                }
                finally
                {
                    disposable.Dispose();
                    cts.Cancel();
                }
            }
        }

        /// <summary>
        /// No token is given, so only destroying behaviour or deactivating it before the call stops
        /// the delay early.
        /// </summary>
        public static Task Delay(float second, Behaviour behaviour)
            => Delay(second, behaviour, CancellationToken.None);

        //経過時間による遅延
        public static Task Delay(float second, Behaviour behaviour, CancellationToken ct)
        {
            // Measured in scaled game time, so pausing with timeScale 0 pauses the delay.
            var endTime = Time.time + second;
            var tcs = new TaskCompletionSource<object>();

            //キャンセル済み
            if (ct.IsCancellationRequested || behaviour == null)
            {
                // behaviour == null uses Unity's equality, so a destroyed component also cancels
                // at once and no coroutine is started.
                tcs.SetCanceled();
            }
            //Behaviourが非アクティブ
            else if (!behaviour.gameObject.activeInHierarchy)
            {
                // An inactive object skips the wait and completes at once as a success, not as
                // cancelled.
                tcs.SetResult(null);
            }
            else
            {
                // The wait runs on the shared helper, not on behaviour, so behaviour is only
                // checked each frame.
                StartCoroutine(DelayIterator(endTime, behaviour, ct))
                    .ContinueWith(t =>
                    {
                        //例外発生時
                        if (t.Exception != null)
                            tcs.SetException(t.Exception);
                        //キャンセル済み、またはDestroy済みの場合
                        else if (ct.IsCancellationRequested || behaviour == null)
                            tcs.SetCanceled();
                        //完了
                        else if (behaviour != null)
                            tcs.SetResult(null);
                    }, TaskContinuationOptions.ExecuteSynchronously);
            }
            // The task ends in one of three states. A faulted coroutine passes on its whole
            // AggregateException, so awaiting rethrows that wrapper. Cancellation or a destroyed
            // behaviour gives a cancelled task, and otherwise it completes. For example, Time.time
            // 10.0 and second 2.5 give endTime 12.5, and the first frame at or after 12.5 finishes
            // the task.
            return tcs.Task;
        }

        /// <summary>
        /// The TimeSpan overloads hand their timing to the helper's own Delay rather than to
        /// DelayIterator.
        /// </summary>
        public static Task Delay(TimeSpan delay)
            => SingletonBehaviour<TaskHelperBehaviour>.Instance.Delay(delay);
        public static Task Delay(TimeSpan delay, CancellationToken ct)
            => SingletonBehaviour<TaskHelperBehaviour>.Instance.Delay(delay, ct);
        /// <summary>
        /// Milliseconds are converted first, so 1500 becomes a 1.5 second TimeSpan.
        /// </summary>
        public static Task Delay(int delayMilliseconds)
            => Delay(TimeSpan.FromMilliseconds(delayMilliseconds));
        public static Task Delay(int delayMilliseconds, CancellationToken ct)
            => Delay(TimeSpan.FromMilliseconds(delayMilliseconds), ct);

        private static IEnumerator DelayIterator(float endTime, Behaviour behaviour, CancellationToken ct)
        {
            // The loop checks once per frame, so the delay ends on the first frame at or after
            // endTime.
            while (Time.time < endTime && !ct.IsCancellationRequested && behaviour != null)
            {
                // Yielding null suspends the coroutine until the next frame.
                yield return null;
            }
        }

        /// <summary>
        /// The disposable is disposed when the task ends, including when it fails or is cancelled.
        /// </summary>
        public static async Task DisposeOn(this IDisposable disposable, Task task)
        {
            using (disposable)
            {
                // If the task throws, await rethrows it, and the using block still disposes first.
                await task;
            }
        }
        public static async Task<TResult> DisposeOn<TResult>(this IDisposable disposable, Task<TResult> task)
        {
            using (disposable)
            {
                return await task;
            }
        }

        /// <summary>
        /// The action runs one frame later, on the main thread through the helper.
        /// </summary>
        public static async Task OnNextFrame(Action action)
        {
            await DelayFrame(1);
            // The action runs after the one-frame wait, and any exception it throws faults the
            // returned task.
            action();
        }

        public static async Task OnNextFrame(Func<Task> action)
        {
            await DelayFrame(1);
            // The returned task completes only when the task that action produced has completed.
            await action();
        }

        public static async Task<TResult> OnNextFrame<TResult>(Func<Task<TResult>> action)
        {
            await DelayFrame(1);
            return await action();
        }

        /// <summary>
        /// Nothing is returned, so the caller cannot observe when the action runs or whether it
        /// fails.
        /// </summary>
        public static void Post(Action action)
            => SingletonBehaviour<TaskHelperBehaviour>.Instance.Post(action);
    }
}
