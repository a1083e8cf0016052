/*
 * Exposes a float Order value for objects that can be sorted.
 */
namespace WelneLio.UI.Controls
{
    public interface IOrderableObject
    {
        float Order { get; }
    }
}
