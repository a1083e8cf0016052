/*
 * A view that can be reused exposes a parameterless Reset method.
 */
namespace WelneLio.UI.Controls
{
    public interface IReusableView
    {
        void Reset();
    }
}
