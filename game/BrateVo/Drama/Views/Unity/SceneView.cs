/*
 * Shows one scene by binding its name, position, size and background onto serialized UI parts. The
 * factory turns the scene's root element into a view under the element root. All bindings for a
 * scene share one CompositeDisposable, and setting a new Scene disposes the previous scene's
 * subscriptions before binding the new one.
 */
using WelneLio.UI.Controls;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;
using UnityEngine.UI;
using ViewModels = BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Views.Unity
{
    public class SceneView : TypedMonoBehaviour
    {
        #region Fields

        [SerializeField] private Text _name = null;
        [SerializeField] private Graphic _backgroundColor = null;
        [SerializeField] private Graphic _backgroundImage = null;
        [SerializeField] private CanvasGroup _backgroundOpacity = null;
        [SerializeField] private RectTransform _elementRoot = null;

        /// <summary>
        /// Must be assigned before a scene with an element is set, because OnElementChanged calls
        /// it without a null check.
        /// </summary>
        public IElementViewFactory ElementViewFactory;

        private BrateVo.Drama.ViewModels.Scene _scene;

        private CompositeDisposable _sceneDisposable;

        #endregion

        #region Properties

        protected RectTransform RectTransform => (RectTransform)transform;

        public WelneLio.Resource.IResourceProvider ResourceProvider { get; set; }

        /// <summary>
        /// Searches the element root and every descendant, so views nested inside panels are
        /// included as well as the top view.
        /// </summary>
        public IEnumerable<IElementView> ElementViews => _elementRoot.GetComponentsInChildren<IElementView>();

        public ViewModels.Scene Scene
        {
            get => _scene;
            set
            {
                // The old scene's bindings are disposed before the field changes, so they stop
                // reacting before the new scene is installed.
                _sceneDisposable?.Dispose();

                _scene = value;

                // A fresh disposable is needed because a disposed CompositeDisposable disposes
                // anything later added to it at once.
                _sceneDisposable = new CompositeDisposable();
                
                this.OnSceneChanged(_sceneDisposable);
            }
        }

        #endregion

        #region Methods

        protected virtual void OnSceneChanged(CompositeDisposable disposable)
        {
            // A null scene leaves the fresh disposable empty and touches no UI part, so the
            // previous values stay on screen.
            if (Scene == null) return;

            disposable.Add(new Binding(Scene, nameof(BrateVo.Drama.ViewModels.Scene.Name), this.OnNameChanged));
            disposable.Add(new Binding(Scene, nameof(BrateVo.Drama.ViewModels.Scene.Position), this.OnPositionChanged));
            disposable.Add(new Binding(Scene, nameof(BrateVo.Drama.ViewModels.Scene.Size), this.OnSizeChanged));
            disposable.Add(new Binding(Scene, nameof(BrateVo.Drama.ViewModels.Scene.Background), this.OnBackgroundChanged));
            disposable.Add(new Binding(Scene, nameof(BrateVo.Drama.ViewModels.Scene.Element), this.OnElementChanged));
        }

        protected virtual void OnNameChanged(CompositeDisposable disposable)
        {
            if (_name != null)
            {
                _name.text = Scene?.Name;
            }
        }

        protected virtual void OnPositionChanged(CompositeDisposable disposable)
        {
            if (Scene?.Position == null) return;
            disposable.Add(RectTransform.Bind(Scene.Position));
        }

        protected virtual void OnSizeChanged(CompositeDisposable disposable)
        {
            // An Auto size is not bound, which leaves the transform's own size in place.
            if (Scene?.Size == null || Scene?.Size == ViewModels.Size.Auto) return;
            disposable.Add(RectTransform.Bind(Scene.Size));
        }

        protected virtual void OnBackgroundChanged(CompositeDisposable disposable)
        {
            disposable.Add(new Binding(Scene.Background, nameof(ViewModels.Background.Color), this.OnBackgroundColorChanged));
            disposable.Add(new Binding(Scene.Background, nameof(ViewModels.Background.Image), this.OnBackgroundImageChanged));
            disposable.Add(new Binding(Scene.Background, nameof(ViewModels.Background.Opacity), this.OnBackgroundImageOpacityChanged));
        }

        private void OnBackgroundColorChanged(CompositeDisposable disposable)
        {
            if (_backgroundColor == null) return;

            if (Scene?.Background?.Color == null)
            {
                // No colour means a fully transparent background rather than the previous colour.
                _backgroundColor.color = UnityEngine.Color.clear;
            }
            else
            {
                disposable.Add(_backgroundColor.Bind(Scene?.Background?.Color));
            }
        }

        private void OnBackgroundImageChanged(CompositeDisposable disposable)
        {
            if (_backgroundImage == null) return;

            // A RawImage is tried first and takes a texture; otherwise an Image takes a sprite;
            // with neither, nothing is bound.
            var rawImage = _backgroundImage.GetComponent<RawImage>();
            if (rawImage != null)
            {
                // The picture is cleared first when there is no image, so an old picture does not
                // remain.
                if (Scene?.Background?.Image == null) rawImage.texture = null;
                disposable.Add(rawImage.Bind(Scene.Background, ResourceProvider));
                return;
            }

            var image = _backgroundImage.GetComponent<Image>();
            if (image != null)
            {
                if (Scene?.Background?.Image == null) image.sprite = null;
                disposable.Add(image.Bind(Scene.Background, ResourceProvider));
                return;
            }
        }

        private void OnBackgroundImageOpacityChanged()
        {
            if (_backgroundOpacity == null) return;

            if (Scene?.Background == null)
            {
                // Without a background the group is fully opaque; otherwise the opacity is
                // narrowed from double to float, so 0.5 becomes alpha 0.5.
                _backgroundOpacity.alpha = 1.0f;
                return;
            }

            _backgroundOpacity.alpha = (float)Scene.Background.Opacity;
        }

        protected virtual void OnElementChanged(CompositeDisposable disposable)
        {
            if (_elementRoot == null) return;

            // Every existing child view is destroyed, so the previous root element's view goes.
            foreach (Transform child in _elementRoot)
            {
                Destroy(child.gameObject);
            }

            if (Scene == null || Scene.Element == null) return;

            // The created view is not stored; ElementViews finds it later through the element
            // root.
            ElementViewFactory.CreateElementView(Scene.Element, this._elementRoot);
        }

        #endregion
    }
}
