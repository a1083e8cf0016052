using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// Base for single-axis list views. _defaultContentSize and _margin are serialized settings for
    /// subclasses.
    /// </summary>
    public abstract class VirtualizingHorizontalOrVerticalListView : LayoutSelector
    {
        LayoutElement _layoutElement = null;
        [SerializeField]
        protected float _defaultContentSize = 100;
        [SerializeField]
        protected float _margin = 0;
        [SerializeField]
        protected ScrollRect _scrollRect = null;
        /// <summary>
        /// Looks for a LayoutElement on this object first, then on the items container; otherwise
        /// one is added to the items container.
        /// </summary>
        public LayoutElement LayoutElement => _layoutElement ??= GetComponent<LayoutElement>()
            ?? ItemsContainerTransform.GetComponent<LayoutElement>()
            ?? ItemsContainerTransform.gameObject.AddComponent<LayoutElement>();

        /// <summary>
        /// False once the component is destroyed (Unity null) or inactive in the hierarchy.
        /// </summary>
        protected virtual bool CanUpdate => this != null && gameObject.activeInHierarchy;

        public Vector2 ScrollRectNormalized => ScrollRect.normalizedPosition;
        public float DefaultContentSize => _defaultContentSize;
    }
}
