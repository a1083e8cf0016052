/*
 * Lets only the latest caller of Enter keep a live token. Each Enter cancels the previous caller's
 * token, then returns its own linked token together with a disposable that releases it.
 */
using System.Threading;
using SystemAsync;

namespace WelneLio.Common
{
    public class CooperativeExclusiveBlock
    {
        CancellationTokenSource _old = null;
        object _sync = new object();

        public (CancellationToken Ct, System.IDisposable Disposable) Enter(CancellationToken ct)
        {
            var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
            lock(_sync)
            {
                _old?.Cancel();
                _old = cts;
            }
            return (cts.Token, new ActionDisposable(() =>
            {
                lock(_sync)
                {
                    cts.Dispose();
                    // Clears _old only if no later Enter has replaced it, so a source that has
                    // been disposed is never cancelled later.
                    if(cts == _old) _old = null;
                }
            }));
        }
    }
}
