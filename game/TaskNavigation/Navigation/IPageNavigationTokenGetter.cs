using System.Threading;

namespace TaskNavigation.Navigation
{
    /// <summary>
    /// Navigate中のホストが移動したときにCancelするTokenを返すインターフェイス
    /// </summary>
    public interface IPageNavigationTokenGetter
    {
        /// <summary>
        /// Token
        /// </summary>
        CancellationToken GetPageNavigationToken();
    }
}
