/*
 * Builds a message view from a prefab named by the background image. Once the prefab loads, an
 * instance is placed under the element root, and its MessageComponent and state groups are kept.
 * The message's text, size, colour, alignment, background colour and typing flag are then written
 * into that component. Most property handlers first await _loadingTask, which each background load
 * replaces, and do nothing if the component or its target is missing. Changes that arrive before
 * the prefab exists therefore take effect only through the full update after loading.
 */
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.Drama.Views.Unity
{
    using ViewModels;
    using GeneratedCommon.Tasks;
    using System.Linq;
    using System.Threading.Tasks;

    public class PrefabMessageView : MessageView
    {
        #region Fields

        /// <summary>
        /// Starts completed, so handlers and state-group requests do not wait when no prefab load
        /// has begun.
        /// </summary>
        private Task _loadingTask = Task.CompletedTask;

        private IEnumerable<ElementStateGroup> _elementStateGroups;

        /// <summary>
        /// Taken from the loaded prefab's root object; it is null until a load finishes, or if the
        /// prefab has no such component.
        /// </summary>
        private MessageComponent _messageComponent;

        #endregion

        #region Methods

        protected override async Task<IEnumerable<ElementStateGroup>> GetElementStateGroupsAsync()
        {
            await _loadingTask;

            var current = _elementStateGroups;
            if (current != null)
            {
                var original = await base.GetElementStateGroupsAsync();
                // The base groups come first, then the prefab's.
                return original.Concat(current);
            }
            else
            {
                return await base.GetElementStateGroupsAsync();
            }
        }

        /// <summary>
        /// Copies every message property into the prefab at once. It is called after a prefab
        /// instance is created, because the per-property handlers may have run before the component
        /// existed.
        /// </summary>
        private void UpdateMessageComponent(CompositeDisposable disposable)
        {
            if (_messageComponent == null)
            {
                return;
            }

            if (_messageComponent.Text != null)
            {
                _messageComponent.Text.text = Element.Text;
                _messageComponent.Text.fontSize = (int)Element.FontSize;
                _messageComponent.Text.alignment = TextAnchor;

                if (Element.TextColor != null)
                {
                    disposable.Add(_messageComponent.Text.Bind(Element.TextColor));
                }
            }

            if (_messageComponent.BackgroundColor != null
                && Element.Background.Color != null)
            {
                disposable.Add(_messageComponent.BackgroundColor.Bind(Element.Background.Color));
            }

            if (_messageComponent.WaitingIcon != null)
            {
                // The waiting icon is active only when IsTyping is false; a null element compares
                // as null, not false, so the icon is hidden.
                _messageComponent.WaitingIcon.gameObject.SetActive(Element?.IsTyping == false);
            }
        }

        protected override async void OnTextChanged(CompositeDisposable disposable)
        {
            await _loadingTask;

            if (_messageComponent == null || _messageComponent.Text == null) return;
            _messageComponent.Text.text = Element.Text;
        }

        protected override async void OnIsTypingChanged(CompositeDisposable disposable)
        {
            await _loadingTask;

            if (_messageComponent == null || _messageComponent.WaitingIcon == null) return;
            _messageComponent.WaitingIcon.gameObject.SetActive(Element?.IsTyping == false);
        }

        protected override async void OnTextColorChanged(CompositeDisposable disposable)
        {
            await _loadingTask;

            if (_messageComponent == null || _messageComponent.Text == null) return;
            // Without a colour, the existing text colour is left as it is.
            if (Element.TextColor == null) return;

            disposable.Add(_messageComponent.Text.Bind(Element.TextColor));
        }

        protected override async void OnFontSizeChanged(CompositeDisposable disposable)
        {
            await _loadingTask;

            if (_messageComponent == null || _messageComponent.Text == null) return;
            _messageComponent.Text.fontSize = (int)Element.FontSize;
        }

        protected override void OnMarginChanged(CompositeDisposable disposable)
        {
            if (Element.Margin == null) return;

            var margin = Element.Margin;
            disposable.Add(new Binding(margin, nameof(Thickness.Left), (CompositeDisposable d) =>
            {
            }));
            disposable.Add(new Binding(margin, nameof(Thickness.Top), (CompositeDisposable d) =>
            {
            }));
            disposable.Add(new Binding(margin, nameof(Thickness.Right), (CompositeDisposable d) =>
            {
            }));
            disposable.Add(new Binding(margin, nameof(Thickness.Bottom), (CompositeDisposable d) =>
            {
            }));
        }

        /// <summary>
        /// Both alignment handlers share one update because the anchor depends on the two values
        /// together.
        /// </summary>
        protected override void OnHorizontalTextAlignmentChanged(CompositeDisposable disposable) => this.OnTextAlignmentChanged();

        protected override void OnVerticalTextAlignmentChanged(CompositeDisposable disposable) => this.OnTextAlignmentChanged();

        private async void OnTextAlignmentChanged()
        {
            await _loadingTask;

            if (_messageComponent == null || _messageComponent.Text == null) return;
            _messageComponent.Text.alignment = TextAnchor;
        }

        protected override void OnBackgroundChanged(CompositeDisposable disposable)
        {
            // Image and colour are bound on the background object itself, so their later changes
            // reach the handlers below.
            if (Element?.Background == null) return;

            var background = Element.Background;
            disposable.Add(new Binding(background, nameof(background.Image), this.OnBackgroundImageChanged));
            disposable.Add(new Binding(background, nameof(background.Color), this.OnBackgroundColorChanged));
        }

        private void OnBackgroundImageChanged(CompositeDisposable disposable)
        {
            OnBackgroundImageChangedAsync(disposable).FireAndForget();
        }

        private async Task OnBackgroundImageChangedAsync(CompositeDisposable disposable)
        {
            if (Element.Background.Image == null)
            {
                return;
            }

            var path = Element.Background.Image.ToString();
            var loader = ResourceProvider?.LoadAsync<GameObject>(path);
            if (loader == null)
            {
                return;
            }
            // Publishing the load as _loadingTask makes the property handlers wait for this prefab
            // before touching the component.
            _loadingTask = loader;
            var prefab = await loader;

            // A binding disposed during the load leaves no instance behind.
            if (!disposable.IsDisposed)
            {
                var go = GameObject.Instantiate<GameObject>(prefab);
                go.transform.SetParent(ElementRoot.GetComponent<RectTransform>(), false);
                _elementStateGroups = go.GetComponentsInChildren<ElementStateGroup>();
                // GetComponent looks only on the prefab's root object, while the state groups are
                // gathered from the root and all of its descendants.
                _messageComponent = go.GetComponent<MessageComponent>();

                disposable.Add(Disposable.Create(() => 
                {
                    GameObject.Destroy(go);
                }));

                UpdateMessageComponent(disposable);
            }
        }

        private async void OnBackgroundColorChanged(CompositeDisposable disposable)
        {
            await _loadingTask;

            if (_messageComponent == null || _messageComponent.BackgroundColor == null) return;
            if (Element.Background.Color == null) return;

            disposable.Add(_messageComponent.BackgroundColor.Bind(Element.Background.Color));
        }

        #endregion
    }
}
