/*
 * Runs posted callbacks on one dedicated thread, which the constructor starts with this context as
 * current. The thread loops while active, draining the queue and then sleeping about a
 * millisecond. Post appends under the lock. ExecutePending moves the queue into a buffer under the
 * lock and runs the callbacks outside it. It repeats until a pass finds nothing, so callbacks
 * posted during a pass run in the same drain. Callback exceptions go to the application's report,
 * except cancellations.
 */
using GeneratedCommon.ApplicationModel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
	public class SingleThreadSynchronizationContext : SynchronizationContext
	{
		bool _isActive;
		List<(SendOrPostCallback, object)> _actions = new List<(SendOrPostCallback, object)>();
		readonly object _sync = new object();
		TaskCompletionSource<object> _tcs = new TaskCompletionSource<object>();
		List<(SendOrPostCallback, object)> _actionExecutionBuffer = new List<(SendOrPostCallback, object)>();

		public SingleThreadSynchronizationContext()
		{
			_isActive = true;

			// The loop thread runs with this context current, so awaits in callbacks come back to it.
			var t = new Thread(() => { SetSynchronizationContext(this); UpdateLoop(); });
			t.Start();
		}

		/// <summary>
		/// The returned task completes once the loop thread finishes its current pass and exits.
		/// </summary>
		public Task Stop()
		{
			_isActive = false;
			return _tcs.Task;
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			lock(_sync)
			{
				_actions.Add((d, state));
			}
		}

		public bool IsEmpty => _actions.Count == 0;
		public int Count => _actions.Count;

		void UpdateLoop()
		{
			while(_isActive)
			{
				ExecutePending();

				Thread.Sleep(1);
			}

			_tcs.TrySetResult(null);
		}

		void ExecutePending()
		{
				while(true)
				{
					lock(_sync)
					{
						_actionExecutionBuffer.AddRange(_actions);
						_actions.Clear();
					}

					if(_actionExecutionBuffer.Count == 0)
						break;

					for(int i = 0; i < _actionExecutionBuffer.Count; i++)
					{
						var (action, state) = _actionExecutionBuffer[i];

						try
						{
							action(state);
						}
						catch(Exception ex)
						{
							Log(ex);
						}
					}

					_actionExecutionBuffer.Clear();
				}
		}

		/// <summary>
		/// Waits for the loop thread to exit, then drains leftover callbacks on the calling thread,
		/// returning early once loopHandler answers true.
		/// </summary>
		public void Stop(Func<bool> loopHandler)
		{
			Stop().Wait();
			while(_actions.Count > 0)
			{
				ExecutePending();
				if(loopHandler())
					return;
			}
		}

		void Log(Exception ex)
		{
			if(ex is OperationCanceledException)
				return;

			Application.Current.ReportUnhandledException(ex);
		}
	}
}
