/*
 * Puts an element's view into a named state by finding that view in the scene view and handing the
 * work to it.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Views.Unity
{
    public class ElementStateManager : IElementStateManager
    {
        public SceneView SceneView { get; }

        public ElementStateManager(SceneView sceneView)
        {
            SceneView = sceneView;
        }

        public Task GoToStateAsync(Element element, string state, CancellationToken ct)
        {
            // The first view whose Element equals the given one is used. With no match the
            // returned task is already complete.
            var elementView = SceneView.ElementViews.FirstOrDefault(x => x.Element == element);
            return elementView?.GoToStateAsync(state) ?? Task.CompletedTask;
        }
    }
}
