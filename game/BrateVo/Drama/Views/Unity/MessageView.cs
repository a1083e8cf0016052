/*
 * Abstract base for message views. It turns the message's two alignment values into one Unity text
 * anchor. When the element changes, it binds each message property to an abstract handler that a
 * subclass supplies. Each binding is added to the disposable passed in, so disposing that
 * disposable ends all of them together.
 */
using System.Reactive.Disposables;
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    using ViewModels;

    public abstract class MessageView : ElementView<Message>
    {
        #region Properties

        /// <summary>
        /// PrefabMessageView reads this with a null check and loads nothing when it is unset.
        /// </summary>
        public WelneLio.Resource.IResourceProvider ResourceProvider { get; set; }

        /// <summary>
        /// Combines vertical and horizontal alignment into one of nine anchors; for example, Center
        /// vertical with Right horizontal gives MiddleRight.
        /// </summary>
        protected TextAnchor TextAnchor
        {
            get
            {
                var horizontal = Element.HorizontalTextAlignment;
                var vertical = Element.VerticalTextAlignment;

                if (vertical == PrimitiveTypes.VerticalAlignment.Top && horizontal == PrimitiveTypes.HorizontalAlignment.Left)
                    return TextAnchor.UpperLeft;
                else if (vertical == PrimitiveTypes.VerticalAlignment.Center && horizontal == PrimitiveTypes.HorizontalAlignment.Left)
                    return TextAnchor.MiddleLeft;
                else if (vertical == PrimitiveTypes.VerticalAlignment.Bottom && horizontal == PrimitiveTypes.HorizontalAlignment.Left)
                    return TextAnchor.LowerLeft;
                else if (vertical == PrimitiveTypes.VerticalAlignment.Top && horizontal == PrimitiveTypes.HorizontalAlignment.Center)
                    return TextAnchor.UpperCenter;
                else if (vertical == PrimitiveTypes.VerticalAlignment.Center && horizontal == PrimitiveTypes.HorizontalAlignment.Center)
                    return TextAnchor.MiddleCenter;
                else if (vertical == PrimitiveTypes.VerticalAlignment.Bottom && horizontal == PrimitiveTypes.HorizontalAlignment.Center)
                    return TextAnchor.LowerCenter;
                else if (vertical == PrimitiveTypes.VerticalAlignment.Top && horizontal == PrimitiveTypes.HorizontalAlignment.Right)
                    return TextAnchor.UpperRight;
                else if (vertical == PrimitiveTypes.VerticalAlignment.Center && horizontal == PrimitiveTypes.HorizontalAlignment.Right)
                    return TextAnchor.MiddleRight;
                else if (vertical == PrimitiveTypes.VerticalAlignment.Bottom && horizontal == PrimitiveTypes.HorizontalAlignment.Right)
                    return TextAnchor.LowerRight;
                // Any pairing not matched above, such as an alignment value outside the three
                // listed, falls back to the top-left anchor.
                return TextAnchor.UpperLeft;
            }
        }

        #endregion

        #region Methods

        protected override void OnElementChanged(CompositeDisposable disposable)
        {
            // The base work runs before the null check, so it also runs when the element is
            // cleared.
            base.OnElementChanged(disposable);

            // With no element there is nothing to bind, so only the base class's work is done.
            if (Element == null) return;

            // Each property name is bound to its own handler; the handlers are abstract, so the
            // concrete view decides how a change reaches the screen.
            disposable.Add(new Binding(Element, nameof(Message.Text), this.OnTextChanged));
            disposable.Add(new Binding(Element, nameof(Message.IsTyping), this.OnIsTypingChanged));
            disposable.Add(new Binding(Element, nameof(Message.FontSize), this.OnFontSizeChanged));
            disposable.Add(new Binding(Element, nameof(Message.TextColor), this.OnTextColorChanged));
            disposable.Add(new Binding(Element, nameof(Message.Margin), this.OnMarginChanged));
            disposable.Add(new Binding(Element, nameof(Message.HorizontalTextAlignment), this.OnHorizontalTextAlignmentChanged));
            disposable.Add(new Binding(Element, nameof(Message.VerticalTextAlignment), this.OnVerticalTextAlignmentChanged));
            disposable.Add(new Binding(Element, nameof(Message.Background), this.OnBackgroundChanged));
        }

        protected abstract void OnTextChanged(CompositeDisposable disposable);

        protected abstract void OnIsTypingChanged(CompositeDisposable disposable);

        protected abstract void OnFontSizeChanged(CompositeDisposable disposable);

        protected abstract void OnTextColorChanged(CompositeDisposable disposable);

        protected abstract void OnMarginChanged(CompositeDisposable disposable);

        protected abstract void OnHorizontalTextAlignmentChanged(CompositeDisposable disposable);

        protected abstract void OnVerticalTextAlignmentChanged(CompositeDisposable disposable);

        protected abstract void OnBackgroundChanged(CompositeDisposable disposable);

        #endregion
    }
}
