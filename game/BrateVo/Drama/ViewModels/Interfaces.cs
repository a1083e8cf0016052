using System.Threading;
using System.Threading.Tasks;

namespace BrateVo.Drama.ViewModels
{
    /// <summary>
    /// Puts the view of an element into a named state (for example "Selected").
    /// </summary>
    public interface IElementStateManager
    {
        Task GoToStateAsync(Element element, string state, CancellationToken ct);
    }

    /// <summary>
    /// Animates an element or a background to the given value over duration milliseconds.
    /// </summary>
    public interface IAnimationProvider
    {
        Task MoveTo(Element element, int x, int y, int duration, CancellationToken ct);
        Task Resize(Element element, int width, int height, int duration, CancellationToken ct);
        Task Rotate(Element element, Rotation rotation, int duration, CancellationToken ct);
        Task Scale(Element element, double x, double y, int duration, CancellationToken ct);
        Task Fade(Element element, double opacity, int duration, CancellationToken ct);
        Task Fade(Background background, double opacity, int duration, CancellationToken ct);
        Task Fade(Background background, Color color, int duration, CancellationToken ct);
    }

    /// <summary>
    /// Remembers the choice (branchId) made in each choice list (branchSectionId).
    /// </summary>
    public interface IDramaSelectionStateHolder
    {
        void Select(int branchSectionId, int? branchId);
    }
}
