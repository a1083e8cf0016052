/*
 * Awaiting this resumes the method with no SynchronizationContext. It completes at once if none is
 * current; otherwise the continuation runs inline with the context cleared, then the context is
 * restored.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace GeneratedCommon.Tasks
{
	public struct SynchronizationContextRemover : INotifyCompletion
	{
		public bool IsCompleted => SynchronizationContext.Current == null;

		public void OnCompleted(Action continuation)
		{
			var sc = SynchronizationContext.Current;

			try
			{
				SynchronizationContext.SetSynchronizationContext(null);
				continuation();
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(sc);
			}
		}

		public SynchronizationContextRemover GetAwaiter() => this;

		public void GetResult() { }
	}
}
