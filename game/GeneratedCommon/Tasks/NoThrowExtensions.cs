using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
	public static class NoThrowExtensions
	{
		/// <summary>
		/// Waits for the task without throwing and gives the task back, so the caller reads its
		/// Exception or Status.
		/// </summary>
		public static async Task<Task> NoThrow(this Task task, bool continueOnCapturedContext = true)
		{
			try
			{
				await task.ConfigureAwait(continueOnCapturedContext);
			}
			catch
			{
			}
			return task;
		}

		public static async Task<Task<T>> NoThrow<T>(this Task<T> task, bool continueOnCapturedContext = true)
		{
			try
			{
				await task.ConfigureAwait(continueOnCapturedContext);
			}
			catch
			{
			}
			return task;
		}
	}
}
