using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
    internal partial class DramaContext
    {
        /// <summary>
        /// The element added under this name, or null for an unknown name or another element type.
        /// </summary>
        public T GetElement<T>(string name) where T : Element
            => _elements.TryGetValue(name, out var element) ? element as T : null;
    }
}
