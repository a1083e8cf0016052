/*
 * Builds an element view on a new, empty GameObject under the given parent. AddElementView chooses
 * the view component and sets it up.
 */
using System;
using BrateVo.Drama.ViewModels;
using WelneLio.Resource;
using UnityEngine;
using Image = BrateVo.Drama.ViewModels.Image;

namespace BrateVo.Drama.Views.Unity
{
    public partial class DynamicElementViewFactory : IElementViewFactory
    {
        /// <summary>
        /// Loads the sprites of the image and message views it makes.
        /// </summary>
        public IResourceProvider ResourceProvider { get; set; }

        public IElementView CreateElementView(Element element, Transform parent)
        {
            // The name is the element's runtime type plus "View", for example "MessageView" for a
            // Message.
            var gameObject = new GameObject($"{element.GetType().Name}View");
            gameObject.transform.parent = parent;

            var elementView = AddElementView(gameObject, element);

            // A null from AddElementView ends in an ArgumentException on the element parameter.
            if (elementView == null)
                throw new ArgumentException("Unknow type.", nameof(element));

            return elementView;
        }
    }
}
