using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SystemAsync
{
	public static class AsyncExtensions
	{
		/// <summary>
		/// 全部を同時に始め、最初に終わったものの結果を返す。残りは cts のキャンセルで止める。
		/// </summary>
		public static async Task<T> First<T>(CancellationTokenSource cts, params AsyncFunc<T>[] funcs)
		{
			var tasks = funcs.Select(x => x(cts.Token)).ToArray();
			var first = await Task.WhenAny(tasks);
			cts.Cancel();
			return await first;
		}
	}
}
