/*
 * Exposes a single cancellation token that implementers share with callers.
 */
using System.Threading;

namespace WelneLio.UI.Cache
{
    public interface ICancellationTokenSource
    {
        CancellationToken CancellationToken { get;  } 
    }
}
