/*
 * Shows a message element directly on a UI Text, with an optional background image and paging
 * icon. Text, font size, colour, alignment and background are applied as soon as they change.
 */
using System.Reactive;
using System.Reactive.Disposables;
using BrateVo.Drama.ViewModels;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.Drama.Views.Unity
{
    public class ImmediateMessageView : MessageView
    {
        [SerializeField] private Text _text = null;
        [SerializeField] private UnityEngine.UI.Image _background = null;
        [SerializeField] private UnityEngine.UI.Image _pagingIcon = null;

        protected override void OnTextChanged(CompositeDisposable disposabl)
        {
            _text.text = Element?.Text;
        }

        protected override void OnIsTypingChanged(CompositeDisposable disposable)
        {
            if (_pagingIcon != null)
            {
                // The icon shows only when IsTyping is exactly false. True, or a missing element
                // giving null (which is not equal to false), hides it.
                _pagingIcon.gameObject.SetActive(Element?.IsTyping == false);
            }
        }

        protected override void OnFontSizeChanged(CompositeDisposable disposabl)
        {
            // Without an element the size falls back to 14. Fractional sizes are truncated, so
            // 15.7 becomes 15.
            _text.fontSize = (int) (Element?.FontSize ?? 14d);
        }

        protected override void OnTextColorChanged(CompositeDisposable disposable)
        {
            if (Element == null || Element.TextColor == null)
            {
                // Black is the fallback colour when there is no element or no TextColor.
                _text.color = UnityEngine.Color.black;
                return;
            }

            // Text is also a Graphic, but overload resolution picks the more specific
            // TextExtensions.Bind here.
            disposable.Add(_text.Bind(Element.TextColor));
        }

        protected override void OnMarginChanged(CompositeDisposable disposable)
        {
            if (Element == null || Element.Margin == null) return;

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

        protected override void OnHorizontalTextAlignmentChanged(CompositeDisposable disposable) =>
            _text.alignment = TextAnchor;

        protected override void OnVerticalTextAlignmentChanged(CompositeDisposable disposable) =>
            _text.alignment = TextAnchor;

        protected override void OnBackgroundChanged(CompositeDisposable disposable)
        {
            if (Element == null || Element.Background == null) return;

            // Sprite loading follows Background.Image and needs ResourceProvider. Without a
            // provider only the colour below is bound.
            disposable.Add(_background.Bind(Element.Background, ResourceProvider));
            // Its colour too, followed when it is replaced; none leaves the image's colour as it is.
            var background = Element.Background;
            disposable.Add(new Binding(background, nameof(Background.Color), (CompositeDisposable d) =>
            {
                // The colour binding is added to d, so replacing Color drops the binding to the
                // old one.
                if (background.Color != null) d.Add(_background.Bind(background.Color));
            }));
        }
    }
}
