/*
 * A panel view that pushes its enabled state to every IView below it, and closes by disabling
 * itself and destroying its own GameObject.
 */
namespace WelneLio.UI.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using UnityEngine;

    public class CommonPanel : CommonView, IViewPanel
    {
        /// <summary>
        /// Includes inactive descendants at any depth, including the children of nested panels, and
        /// excludes only this component.
        /// </summary>
        public IEnumerable<IView> Children => GetComponentsInChildren<MonoBehaviour>(true)
            .Where(x => this != x)
            .OfType<IView>();

        public override bool IsEnabled
        {
            get { return base.IsEnabled; }
            set
            {
                base.IsEnabled = value;
                foreach (var child in Children)
                {
                    child.IsEnabled = value;
                }
            }
        }

        public Task Close() => Close(gameObject);

        public Task Close(GameObject obj)
        {
            IsEnabled = false;
            AsyncFrameworkElement.Destroy(gameObject);
            return Task.CompletedTask;
        }
    }
}
