/*
 * Helpers that walk up the transform hierarchy from a view to its enclosing CommonPanel
 * components. They decide whether input on a view is allowed and disable a view while a task runs.
 */
namespace WelneLio.UI.Controls
{
    using System.Threading.Tasks;
    using GeneratedCommon.Tasks;
    using UnityEngine;

    /// <summary>拡張メソッドをまとめたクラス</summary>
    /// <remarks>Unityに属するオブジェクトに対する拡張メソッドは名前空間が付与されます。</remarks>
    public static class CommonViewExtensions
    {
        /// <summary>Viewの親を走査し全ての親が有効である事をチェック</summary>
        public static bool IsAllParentsEnabled(this IView view)
        {
            // Recurses panel by panel: false at the first disabled one, true once the top panel is
            // reached. E.g. an enabled button in enabled panel A, nested in disabled panel B,
            // gives false.
            if (view == null || !view.IsEnabled)
                return false;

            var parent = view.GetParentPanel();
            if (parent == null)
                return view.IsEnabled;
            return parent.IsAllParentsEnabled();
        }

        /// <summary>Activateされているビューを親の階層まで上ります。</summary>
        /// <remarks>Activateされているビューには<see cref="CommonPanel"/>を指定している想定です。</remarks>
        public static CommonPanel GetParentPanel(this IView view)
        {
            var component = view as Component;
            // Unity's overloaded == also treats a destroyed component as null here.
            if (component == null)
                return null;
            return GetParentPanel(component.gameObject);
        }

        /// <inheritdoc cref="GetParentPanel(IView)" />
        /// <remarks>Activateされているビューには<see cref="CommonPanel"/>を指定している想定です。</remarks>
        public static CommonPanel GetParentPanel(this GameObject obj)
        {
            // The search starts at the parent, so a panel never returns itself and the nearest
            // ancestor panel wins.
            if (obj.transform.parent == null)
                return null;

            var parent = obj.transform.parent.gameObject;
            var panel = parent.GetComponent<CommonPanel>();
            if (panel != null)
                return panel;
            return GetParentPanel(parent);
        }

        public static Task DisableWhileTask(this IView view, Task task)
        {
            view.IsEnabled = false;
            return task.Then(_ => view.IsEnabled = true);
        }
    }
}
