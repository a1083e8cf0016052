using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio.Updatables;

namespace WelneLio
{
    /// <summary>
    /// The behaviour behind TaskHelper: each frame it updates its updatables and runs the work
    /// posted to it, and it hosts the coroutines started as tasks. Destroying it ends them all.
    /// </summary>
    public class TaskHelperBehaviour : SingletonBehaviour<TaskHelperBehaviour>
    {
        readonly UpdatableCollection _updatables = new UpdatableCollection();
        readonly UpdatableSynchronizationContext _context = new UpdatableSynchronizationContext();
        readonly CancellationTokenSource _destroyCts = new CancellationTokenSource();

        void Update()
        {
            _updatables.Update();
            _context.Update();
        }

        void OnDestroy() => _destroyCts.Cancel();

        /// <summary>
        /// Updates the item once a frame until it is disposed; ct or the helper's destruction
        /// disposes it. The task always succeeds.
        /// </summary>
        public Task Run(IUpdatable updatable, CancellationToken ct = default)
        {
            var until = new UpdateUntil(updatable, _destroyCts.Token, ct);
            _updatables.Add(until);
            return until.ToTask().AsTask();
        }

        public ValueTask WaitUntil(Func<object, bool> isCompleted, object state, CancellationToken ct)
        {
            var wait = new Updatables.WaitUntil(isCompleted, state, _destroyCts.Token, ct);
            _updatables.Add(wait);
            return wait.ToTask();
        }

        /// <summary>
        /// Scaled game time, checked once a frame; cancelling throws OperationCanceledException.
        /// </summary>
        public Task Delay(TimeSpan delay) => Delay(delay, CancellationToken.None);
        public async Task Delay(TimeSpan delay, CancellationToken ct)
        {
            var endTime = Time.time + (float)delay.TotalSeconds;
            await WaitUntil(_ => Time.time >= endTime, null, ct);
            ct.ThrowIfCancellationRequested();
        }

        public void Post(Action action) => _context.Post(_ => action(), null);

        /// <summary>
        /// Completes once the coroutine has been started on the next frame, not when it ends.
        /// </summary>
        public Task PostCoroutineAsync(IEnumerator coroutine)
        {
            var tcs = new TaskCompletionSource<object>();
            Post(() =>
            {
                StartCoroutine(coroutine);
                tcs.SetResult(null);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Completes when the coroutine ends, fails with its exception, and is cancelled by ct or
        /// by the helper's destruction.
        /// </summary>
        public Task StartCoroutineAsTask(IEnumerator coroutine, CancellationToken ct)
        {
            var tcs = new TaskCompletionSource<object>();
            var registration = ct.Register(() => tcs.TrySetCanceled(ct));
            var destroyed = _destroyCts.Token.Register(() => tcs.TrySetCanceled());
            tcs.Task.ContinueWith(_ => { registration.Dispose(); destroyed.Dispose(); }, TaskContinuationOptions.ExecuteSynchronously);
            StartCoroutine(Iterate(coroutine, tcs, ct));
            return tcs.Task;
        }

        public async Task<T> StartCoroutineAsTask<T>(Func<Action<T>, IEnumerator> coroutine, CancellationToken ct)
        {
            var result = default(T);
            await StartCoroutineAsTask(coroutine(x => result = x), ct);
            return result;
        }

        static IEnumerator Iterate(IEnumerator coroutine, TaskCompletionSource<object> tcs, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested && !tcs.Task.IsCompleted)
            {
                bool moved;
                try
                {
                    moved = coroutine.MoveNext();
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                    yield break;
                }
                if (!moved)
                {
                    tcs.TrySetResult(null);
                    yield break;
                }
                yield return coroutine.Current;
            }
        }
    }
}
