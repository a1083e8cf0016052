/*
 * Assembly-internal interface with a single OnDataContextChanging notification method.
 */
namespace WelneLio.UI.Controls
{
    internal interface IBindingTargetInternal
    {
        void OnDataContextChanging();
    }
}
