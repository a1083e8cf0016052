using System.Reflection;
using BrateVo.Drama.ViewModels;
using UnityEngine;
using UnityEngine.UI;
using Image = BrateVo.Drama.ViewModels.Image;

namespace BrateVo.Drama.Views.Unity
{
    public partial class DynamicElementViewFactory
    {
        /// <summary>
        /// Adds the view component that matches the element, with the parts its code reads set as
        /// a prefab sets them, and sets its Element; null for any element type other than Panel,
        /// Image or Message.
        /// </summary>
        private IElementView AddElementView(GameObject gameObject, Element element)
        {
            // The views bind the element's position and size to a RectTransform, placed from the
            // parent's top left as the model's coordinates are.
            var rectTransform = gameObject.AddComponent<RectTransform>();
            rectTransform.anchorMin = rectTransform.anchorMax = rectTransform.pivot = new Vector2(0, 1);

            // Every view's parts: the scale and rotation transforms, the element root inside them
            // (shown or hidden with the element) and the opacity group.
            var scale = AddPart<RectTransform>(gameObject, "Scale");
            var rotation = AddPart<RectTransform>(scale.gameObject, "Rotation");
            var root = AddPart<RectTransform>(rotation.gameObject, "Root").gameObject;
            var canvasGroup = gameObject.AddComponent<CanvasGroup>();
            T AddView<T>() where T : Component => Serialize(gameObject.AddComponent<T>(),
                ("_scaleTransform", scale), ("_rotationTransform", rotation), ("_elementRoot", root), ("_canvasGroup", canvasGroup));

            switch (element)
            {
                case Panel panel:
                    var panelView = AddView<PanelView>();
                    // The factory is set first, so the panel's children can be created with it.
                    panelView.ElementViewFactory = this;
                    panelView.Element = panel;
                    return panelView;
                case Image image:
                    // The sprite inside its mask.
                    var mask = AddPart<Mask>(root, "Mask");
                    var imageView = Serialize(AddView<SpriteImageView>(), ("_mask", mask),
                        ("_maskImage", mask.gameObject.AddComponent<UnityEngine.UI.Image>()), ("_image", AddPart<UnityEngine.UI.Image>(mask.gameObject, "Image")));
                    // The provider is set before Element, whose bindings load the sprites.
                    imageView.ResourceProvider = ResourceProvider;
                    imageView.Element = image;
                    return imageView;
                case Message message:
                    // The background, the text over it and the paging icon.
                    var messageView = Serialize(AddView<ImmediateMessageView>(), ("_background", AddPart<UnityEngine.UI.Image>(root, "Background")),
                        ("_text", AddPart<Text>(root, "Text")), ("_pagingIcon", AddPart<UnityEngine.UI.Image>(root, "PagingIcon")));
                    messageView.ResourceProvider = ResourceProvider;
                    messageView.Element = message;
                    return messageView;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A child that fills its parent, with the component T.
        /// </summary>
        private static T AddPart<T>(GameObject parent, string name) where T : Component
        {
            var part = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
            part.SetParent(parent.transform, false);
            part.anchorMin = Vector2.zero;
            part.anchorMax = Vector2.one;
            part.sizeDelta = Vector2.zero;
            return part as T ?? part.gameObject.AddComponent<T>();
        }

        /// <summary>
        /// Sets the view's serialized fields by name, as Unity does when it loads a prefab.
        /// </summary>
        private static T Serialize<T>(T view, params (string name, object value)[] fields) where T : Component
        {
            // The nearest declaration of each name is the view's own.
            foreach (var (name, value) in fields)
                for (var type = view.GetType(); type != null; type = type.BaseType)
                    if (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is { } field)
                    {
                        field.SetValue(view, value);
                        break;
                    }
            return view;
        }
    }
}
