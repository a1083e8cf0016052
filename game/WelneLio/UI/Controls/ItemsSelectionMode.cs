/*
 * Selection modes for an item collection: none (default), single or multiple.
 */
namespace WelneLio.UI.Controls
{
    public enum ItemsSelectionMode
    {
        None = 0,
        Single,
        Multiple
    }
}
