/*
 * Two reset options: ResetAll, the zero default, or ResetIfDataContextChanged.
 */
namespace WelneLio.UI.Controls
{
    public enum CollectionResetMode
    {
        ResetAll = 0,
        ResetIfDataContextChanged
    }
}
