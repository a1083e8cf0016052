/*
 * Pair of hooks run when a component is attached or detached.
 */
namespace WelneLio.ComponentModel
{
    public interface IAttachable
    {
        void OnAttaching();
        void OnDetaching();
    }
}
