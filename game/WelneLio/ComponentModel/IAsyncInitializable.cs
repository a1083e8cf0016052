/*
 * Lets a component run cancellable asynchronous setup through one awaitable call.
 */
using System.Threading;
using System.Threading.Tasks;

namespace WelneLio.ComponentModel
{
    public interface IAsyncInitializable
    {
        Task InitializeAsync(CancellationToken ct);
    }
}
