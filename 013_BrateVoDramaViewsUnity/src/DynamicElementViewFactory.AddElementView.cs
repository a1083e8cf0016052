using BrateVo.Drama.ViewModels;
using UnityEngine;
using Image = BrateVo.Drama.ViewModels.Image;

namespace BrateVo.Drama.Views.Unity
{
    public partial class DynamicElementViewFactory
    {
        /// <summary>
        /// Adds the view component that matches the element and sets its Element; null for any
        /// element type other than Panel, Image or Message.
        /// </summary>
        private IElementView AddElementView(GameObject gameObject, Element element)
        {
            // The views bind the element's position and size to a RectTransform.
            gameObject.AddComponent<RectTransform>();

            switch (element)
            {
                case Panel panel:
                    var panelView = gameObject.AddComponent<PanelView>();
                    // The factory is set first, so the panel's children can be created with it.
                    panelView.ElementViewFactory = this;
                    panelView.Element = panel;
                    return panelView;
                case Image image:
                    var imageView = gameObject.AddComponent<SpriteImageView>();
                    imageView.Element = image;
                    return imageView;
                case Message message:
                    var messageView = gameObject.AddComponent<ImmediateMessageView>();
                    messageView.Element = message;
                    return messageView;
                default:
                    return null;
            }
        }
    }
}
