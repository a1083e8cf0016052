/*
 * Shows or hides a GameObject's views and rebinds them by acting on each of its TypedMonoBehaviour
 * components; a null GameObject is ignored.
 */
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public static class ViewExtensions
    {
        public static void Enable(this GameObject view, object dataContext)
        {
            if (view == null) return;

            foreach (var c in view.GetComponents<TypedMonoBehaviour>())
            {
                // For each component, visibility is set first, then the data-context-changing
                // notice is sent, then the new context is assigned, so the notice comes before the
                // assignment.
                if (c is IView v) v.IsVisible = true;
                if (c is IBindingTargetInternal t) t.OnDataContextChanging();
                if (c is IBindingTarget t2) t2.WithDataContext(dataContext);
            }
        }

        public static void Disable(this GameObject view)
        {
            if (view == null) return;

            foreach (var c in view.GetComponents<TypedMonoBehaviour>())
            {
                if (c is IView v) v.IsVisible = false;
                if (c is IBindingTargetInternal t) t.OnDataContextChanging();
                // Disabling unbinds each component by setting its context to null.
                if (c is IBindingTarget b) b.WithDataContext(null);
            }
        }
    }

}
