/*
 * Adds layout geometry to a Selector. It finds the ScrollRect that encloses it and caches that
 * ScrollRect's RectTransform and the items container's RectTransform. It combines them into a
 * viewport size that depends on the scroll orientation. Each reference is looked up on first
 * access and reused after that.
 */
namespace WelneLio.UI.Controls
{
    using UnityEngine;
    using UnityEngine.UI;

    public abstract class LayoutSelector : Selector
    {
        RectTransform _rectTransform;
        RectTransform _itemsContainerTransform;
        ScrollRect _scrollRect;
        [SerializeField]
        Orientation _orientation = Orientation.Vertical;
        /// <summary>
        /// Get/Set the direction of scroll.
        /// </summary>
        public Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }
        /// <summary>
        /// Returns the RectTransform of ScrollRect that manages this selector.
        /// </summary>
        public RectTransform RectTransform
        {
            get
            {
                if (_rectTransform == null)
                {
                    // Reads through the ScrollRect property, so the selector needs an enclosing
                    // ScrollRect before this is first read.
                    _rectTransform = ScrollRect.GetComponent<RectTransform>();
                }
                return _rectTransform;
            }
        }
        public RectTransform ItemsContainerTransform
        {
            get
            {
                if (_itemsContainerTransform == null)
                {
                    // _itemsContainer is a field of the base class; its RectTransform is cached
                    // the same way as the others.
                    _itemsContainerTransform = _itemsContainer.GetComponent<RectTransform>();
                }
                return _itemsContainerTransform;
            }
        }
        /// <summary>
        /// Get the ScrollRect that manages this selector.
        /// </summary>
        public ScrollRect ScrollRect
        {
            get
            {
                if (_scrollRect == null)
                {
                    // GetComponentInParent searches this GameObject first and then its ancestors.
                    // A null result is not cached, so the search runs again on the next access.
                    _scrollRect = GetComponentInParent<ScrollRect>();
                }
                return _scrollRect;
            }
        }

        public virtual Vector2 ViewportSize
        {
            get
            {
                // Vertical scrolling takes the width from the items container and the height from
                // the ScrollRect. Horizontal scrolling takes both from the ScrollRect.
                return this.Orientation == Orientation.Vertical ?
                    new Vector2(ItemsContainerTransform.rect.width, RectTransform.rect.height) : 
                    new Vector2(RectTransform.rect.width, RectTransform.rect.height);
            }
        }
    }
}
