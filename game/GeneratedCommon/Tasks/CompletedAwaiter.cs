using System;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.Tasks
{
	/// <summary>
	/// Awaiter which is already completed. Useful for short-circuiting a function
	/// through the continuation pipeline when the value can already be returned synchronously.
	/// </summary>
	public struct CompletedAwaiter : INotifyCompletion
	{
		public CompletedAwaiter GetAwaiter() => this;

		public bool IsCompleted => true;
		/// <summary>
		/// await never calls this because IsCompleted is true; a direct call runs the continuation
		/// inline.
		/// </summary>
		public void OnCompleted(Action continuation) => continuation();
		public void GetResult() { }
	}
}
