/*
 * Builds the view for an element under a given parent transform.
 */
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    using ViewModels;

    public interface IElementViewFactory
    {
        IElementView CreateElementView(Element element, Transform parent);
    }
}
