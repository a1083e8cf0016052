/*
 * Creates element views by cloning serialized prefab views for panels, images and messages under a
 * parent and giving each its element. Panel views receive this object as their ElementViewFactory.
 * Image and message views receive ResourceProvider. Any other element type gives null.
 */
using WelneLio.Resource;
using WelneLio.UI.Controls;
using BrateVo.Drama.ViewModels;
using UnityEngine;
using Image = BrateVo.Drama.ViewModels.Image;

namespace BrateVo.Drama.Views.Unity
{
    public class ElementViewSource : TypedMonoBehaviour, IElementViewFactory
    {
        [SerializeField] private PanelView _panel = null;
        [SerializeField] private ImageView _image = null;
        [SerializeField] private MessageView _message = null;

        public IResourceProvider ResourceProvider { get; set; }

        public IElementView CreateElementView(Element element, Transform parent)
        {
            if (element is Panel panel)
            {
                var gameObject = Instantiate(_panel.gameObject, parent);
                var panelView = gameObject.GetComponent<PanelView>();
                panelView.Element = panel;
                panelView.ElementViewFactory = this;

                return panelView;
            }

            if (element is Image image)
            {
                var gameObject = Instantiate(_image.gameObject, parent);
                var imageView = gameObject.GetComponent<ImageView>();
                // The provider is set before Element because setting Element runs the bindings at
                // once, and the mask load reads ResourceProvider then.
                imageView.ResourceProvider = ResourceProvider;
                imageView.Element = image;

                return imageView;
            }

            if (element is Message message)
            {
                var gameObject = Instantiate(_message.gameObject, parent);
                var messageView = gameObject.GetComponent<MessageView>();
                messageView.ResourceProvider = ResourceProvider;
                messageView.Element = message;

                return messageView;
            }

            // Unhandled element types return null here rather than throwing.
            return null;
        }
    }
}
