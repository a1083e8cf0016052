/*
 * A SynchronizationContext whose Post only queues the callback and its state under a lock; queued
 * work runs when some loop calls Update. Update moves the queue into a separate buffer and runs
 * each entry in post order. It repeats until a pass finds the queue empty, so callbacks posted by
 * running callbacks run within the same Update call. A callback that throws is passed to Log, and
 * the rest still run.
 */
using GeneratedCommon.ApplicationModel;
using System;
using System.Collections.Generic;
using System.Threading;

namespace WelneLio//数が多いので余計な名前空間を付けないやり方で
{
    //通常のSynchronizationContextと異なり
    //指定されたポストされたデリゲートは指定されたスレッド(UpdatableSynchronizationContextのUpdate()が呼ばれるスレッド)
    //で順次呼び出されます。
    public class UpdatableSynchronizationContext : SynchronizationContext
    {

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (_sync)
            {
                _actions.Add((d, state));
            }
        }

        List<(SendOrPostCallback d, object state)> _actions = new List<(SendOrPostCallback d, object state)>();

        object _sync = new object();

        public bool IsEmpty => _actions.Count == 0;

        List<(SendOrPostCallback d, object state)> _actionExecutionBuffer
            = new List<(SendOrPostCallback d, object state)>();

        public int Count => _actions.Count;

        public void Update()
        {
            while (true)
            {
                //込みの設計を捨てて特に時間がかかるかもしれない実行中にはロックを外しておく。
                lock (_sync)
                {
                    _actionExecutionBuffer.AddRange(_actions);
                    _actions.Clear();
                }

                // Because Update returns only on an empty batch, a callback that keeps posting
                // more work keeps Update from returning.
                if (_actionExecutionBuffer.Count == 0)
                    return;

                for (int i = 0; i < _actionExecutionBuffer.Count; i++)
                {
                    var (d, state) = _actionExecutionBuffer[i];
                    try
                    {
                        d(state);
                    }
                    catch (Exception ex)
                    {
                        Log(ex);
                    }
                }
                _actionExecutionBuffer.Clear();
            }
        }

        /// <summary>
        /// Drives Update until no callbacks are queued or until loopHandler returns true, which it
        /// checks after each Update.
        /// </summary>
        public void Stop(Func<bool> loopHandler)
        {
            while (_actions.Count > 0)
            {
                Update();
                if (loopHandler())
                    break;
            }
        }

        private void Log(Exception ex)
        {
            if (ex is OperationCanceledException)
                return;
            Application.Current.ReportUnhandledException(ex);
        }
    }

}
