/*
 * Runs asynchronous actions drawn lazily from a sequence, with at most the given number in flight,
 * and starts the next one whenever any of them finishes. Run fills a fixed slot array and then
 * loops on Task.WhenAny. An empty slot holds a shared task that never completes, so WhenAny can
 * always take the whole array. Each action gets an inner token that is cancelled when Run exits
 * for any reason, including a fault in another action.
 */
using SystemAsync;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;

namespace GeneratedCommon.Common
{
    /// <summary>
    /// タスクスタータを複数パラレルに動かすすごい人
    /// </summary>
    public struct TaskQueue
    {
        private readonly IEnumerable<AsyncAction> _taskStarter;
        private readonly int _concurrencyLimit;
        private TaskCompletionSource<Null>? _neverCompleted;
        private Task NeverCompleted => (_neverCompleted?.Task) ?? (_neverCompleted = new TaskCompletionSource<Null>()).Task;

        public TaskQueue(IEnumerable<AsyncAction> taskStarter, int concurrencylimit = 1)
        {
            _taskStarter = taskStarter;
            _concurrencyLimit = concurrencylimit;
            _neverCompleted = null;
        }

        public async Task Run(CancellationToken ct)
        {
            var taskRunnerEnumerator = default(IEnumerator<AsyncAction>)!;
            try
            {
                var innerCts = ct.ToCancellationTokenSourceOneWay();
                using (global::System.Reactive.Disposables.Disposable.Create(() => innerCts.Cancel()))
                {
                    taskRunnerEnumerator = _taskStarter.GetEnumerator();
                    // Example with a limit of 2 and three actions: the first two start here. When
                    // one finishes, the third takes its slot and the count stays 2. The next two
                    // finishes find the sequence empty and drop the count to 1 and then 0, which
                    // ends the loop. A limit of 0 gives an empty array and returns at once.
                    var tasks = new Task[_concurrencyLimit];
                    var workingTaskCount = 0;
                    for (int i = 0; i < tasks.Length; i++)
                    {
                        if (taskRunnerEnumerator.MoveNext())
                        {
                            tasks[i] = taskRunnerEnumerator.Current(innerCts.Token);
                            workingTaskCount++;
                        }
                        else
                        {
                            tasks[i] = NeverCompleted;
                        }
                    }

                    while (workingTaskCount > 0)
                    {
                        var finished = await Task.WhenAny(tasks);

                        innerCts.Token.ThrowIfCancellationRequested();
                            // WhenAnyでは例外で終わっても待てるので、いまから行う改変でイベントを見失わないために最初に検査しに行く
                        if (finished.Exception != null) ExceptionDispatchInfo.Capture(finished.Exception).Throw();

                        // Filler slots share one task, but that task never finishes while the loop
                        // runs, so the slot found here always belongs to a real action.
                        var finishedTaskIndex = Array.IndexOf(tasks, finished);

                        if (taskRunnerEnumerator.MoveNext())
                        {
                            tasks[finishedTaskIndex] = taskRunnerEnumerator.Current(innerCts.Token);
                        }
                        else
                        {
                            tasks[finishedTaskIndex] = NeverCompleted;
                            workingTaskCount--;
                        }
                    }
                }
            }
            finally
            {
                taskRunnerEnumerator?.Dispose();
                // Completing the filler task releases the continuations that WhenAny attached to
                // it.
                _neverCompleted?.TrySetCanceled();
            }
        }
    }
}
