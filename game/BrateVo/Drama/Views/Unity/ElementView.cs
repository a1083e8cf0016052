/*
 * Base for Unity views of a drama element. Assigning Element binds its position, size, scale,
 * rotation, opacity, visibility and tag onto the view's RectTransform, optional child transforms,
 * CanvasGroup and root object. All bindings for one element live in a single CompositeDisposable.
 * That composite is disposed when the element is replaced or the object is destroyed, so no
 * subscription outlives its element. GoToStateAsync passes a state name to every state group, and
 * subclasses may supply those groups asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using BrateVo.Drama.ViewModels;
using UnityEngine;
using UnityEngine.UI;
using Rx = System.Reactive.Disposables;

namespace BrateVo.Drama.Views.Unity
{
    public abstract class ElementView<TElement> : TypedMonoBehaviour, IElementView
        where TElement : Element
    {
        [SerializeField] private ElementStateGroup[] _elementStateGroups = null;
        /// <summary>
        /// Both transforms are optional. Without them, scale and rotation are simply not bound.
        /// </summary>
        [SerializeField] private RectTransform _scaleTransform = null;
        [SerializeField] private RectTransform _rotationTransform = null;
        [SerializeField] private GameObject _elementRoot = null;
        [SerializeField] private CanvasGroup _canvasGroup = null;

        private readonly Dictionary<string, Rx.CompositeDisposable> _propertyDisposables =
            new Dictionary<string, CompositeDisposable>();

        private TElement _element;
        private CompositeDisposable _elementDisposable;

        Element IElementView.Element => Element;
        GameObject IElementView.GameObject => gameObject;

        /// <summary>
        /// A null serialized array yields an empty sequence, so GoToStateAsync then does nothing.
        /// </summary>
        protected virtual Task<IEnumerable<ElementStateGroup>> GetElementStateGroupsAsync()
        {
            var elementStateGroups = _elementStateGroups;
            return Task.FromResult(elementStateGroups ?? Enumerable.Empty<ElementStateGroup>());
        }

        public async Task GoToStateAsync(string state)
        {
            var elementStateGroups = await GetElementStateGroupsAsync();

            // Groups are set in sequence order, and each reacts synchronously through its
            // CurrentState setter.
            foreach (var elementStateGroup in elementStateGroups)
            {
                elementStateGroup.CurrentState = state;
            }
        }

        protected GameObject ElementRoot => _elementRoot;

        private RectTransform RectTransform => transform as RectTransform;

        public TElement Element
        {
            get { return _element; }
            set
            {
                // Disposing first removes every binding to the previous element before new ones
                // are made.
                _elementDisposable?.Dispose();

                _element = value;
                _elementDisposable = new Rx.CompositeDisposable();

                // Runs even when value is null; the base override then adds nothing and the view
                // keeps its last shown values.
                OnElementChanged(_elementDisposable);
            }
        }

        protected virtual void OnElementChanged(CompositeDisposable disposable)
        {
            if (Element == null) return;
            // Each Binding invokes its handler at once, so this list also pushes every current
            // value onto the view in this order.
            disposable.Add(new Binding(Element, nameof(Element.Tag), OnTagChanged));
            // Position, size, scale and rotation use the composite form because their values are
            // objects with their own change events. Replacing Element.Position, for example,
            // disposes the bindings to the old point.
            disposable.Add(new Binding(Element, nameof(Element.Position),
                (CompositeDisposable d) => OnPositionChanged(d)));
            disposable.Add(new Binding(Element, nameof(Element.Size), (CompositeDisposable d) => OnSizeChanged(d)));
            disposable.Add(new Binding(Element, nameof(Element.Scale), (CompositeDisposable d) => OnScaleChanged(d)));
            disposable.Add(new Binding(Element, nameof(Element.Rotation),
                (CompositeDisposable d) => OnRotationChanged(d)));
            disposable.Add(new Binding(Element, nameof(Element.ZIndex), OnZIndexChanged));
            disposable.Add(new Binding(Element, nameof(Element.Opacity), OnOpacityChanged));
            disposable.Add(new Binding(Element, nameof(Element.IsVisible), OnIsVisibleChanged));
        }

        protected virtual void OnTagChanged()
        {
        }

        protected virtual void OnPositionChanged(CompositeDisposable disposable)
        {
            if (Element == null || Element.Position == null) return;
            disposable.Add(RectTransform.Bind(Element.Position));
        }

        protected virtual void OnSizeChanged(CompositeDisposable disposable)
        {
            if (Element == null || Element.Size == null) return;
            disposable.Add(RectTransform.Bind(Element.Size));
        }

        protected virtual void OnScaleChanged(CompositeDisposable disposable)
        {
            if (Element == null || Element.Scale == null) return;

            // Scale goes to a separate child transform, with the pivot computed against this
            // view's own RectTransform size.
            if (_scaleTransform != null)
            {
                disposable.Add(_scaleTransform.Bind(Element.Scale, RectTransform));
            }
        }

        protected virtual void OnRotationChanged(CompositeDisposable disposable)
        {
            if (Element == null || Element.Rotation == null) return;

            if (_rotationTransform != null)
            {
                disposable.Add(_rotationTransform.Bind(Element.Rotation, RectTransform));
            }
        }

        protected virtual void OnZIndexChanged()
        {
        }

        protected virtual void OnOpacityChanged()
        {
            if (Element == null) return;

            if (_canvasGroup != null)
            {
                // Opacity is copied into alpha as a float, with no further conversion.
                _canvasGroup.alpha = (float) Element.Opacity;
            }
        }

        protected virtual void OnIsVisibleChanged()
        {
            if (ElementRoot == null) return;
            // With no element, the root keeps its current active state.
            ElementRoot.SetActive(Element?.IsVisible ?? ElementRoot.activeSelf);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Releases the element's bindings so none of them touches this destroyed object.
            _elementDisposable?.Dispose();
        }
    }
}
