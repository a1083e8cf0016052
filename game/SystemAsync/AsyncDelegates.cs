using System.Threading;
using System.Threading.Tasks;

namespace SystemAsync
{
	public delegate Task<TResult> AsyncFunc<TResult>(CancellationToken ct);

	public delegate Task<TResult> AsyncFunc<in T, TResult>(T arg, CancellationToken ct);

	public delegate Task AsyncAction(CancellationToken ct);

	public delegate Task AsyncAction<in T>(T arg, CancellationToken ct);
}
