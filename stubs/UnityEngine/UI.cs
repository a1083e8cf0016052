// A plain stand-in for the Unity engine (not the engine): UnityEngine.UI. Nothing is drawn: graphics and text keep
// their state. Layout runs as in Unity's rebuild pass, at the end of each frame for the layout objects marked dirty.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
    [Flags] public enum DrivenTransformProperties { None = 0, All = -1, AnchoredPositionX = 2, AnchoredPositionY = 4, AnchorMinX = 256, AnchorMinY = 512, AnchorMaxX = 1024, AnchorMaxY = 2048, SizeDeltaX = 4096, SizeDeltaY = 8192, PivotX = 16384, PivotY = 32768, AnchoredPosition = 6, Anchors = 3840, SizeDelta = 12288, Pivot = 49152 }

    public struct TextGenerationSettings
    {
        public Font font; public int fontSize; public float lineSpacing; public bool richText; public FontStyle fontStyle;
        public TextAnchor textAnchor; public HorizontalWrapMode horizontalOverflow; public VerticalWrapMode verticalOverflow;
        public Vector2 generationExtents; public Vector2 pivot; public float scaleFactor;
    }

    // No font: a character is half the font size wide and a line is fontSize * lineSpacing high.
    public sealed class TextGenerator
    {
        public int characterCountVisible { get; private set; }
        public int characterCount { get; private set; }
        public int lineCount { get; private set; }
        public bool Populate(string str, TextGenerationSettings settings)
        {
            str ??= "";
            characterCount = str.Length;
            var charW = Math.Max(1f, settings.fontSize * 0.5f);
            var lineH = Math.Max(1f, settings.fontSize * (settings.lineSpacing == 0 ? 1f : settings.lineSpacing));
            var wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0;
            var perLine = wrap ? Math.Max(1, (int)(settings.generationExtents.x / charW)) : int.MaxValue;
            var maxLines = settings.verticalOverflow == VerticalWrapMode.Truncate && settings.generationExtents.y > 0 ? Math.Max(0, (int)(settings.generationExtents.y / lineH)) : int.MaxValue;
            int lines = 0, visible = 0;
            foreach (var line in str.Split('\n'))
            {
                var n = Math.Max(1, (line.Length + perLine - 1) / perLine);
                for (var i = 0; i < n; i++)
                {
                    if (lines >= maxLines) { characterCountVisible = visible; lineCount = lines; return true; }
                    lines++;
                    visible += Math.Max(0, Math.Min(perLine, line.Length - i * perLine));
                }
                visible++;
            }
            characterCountVisible = Math.Min(visible, str.Length);
            lineCount = lines;
            return true;
        }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() => Environment.StackTrace;
    }

    public struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties) { }
        public void Clear() { }
    }
}

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }
    public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
    public interface ILayoutGroup : ILayoutController { }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    // ---- graphics ----
    public class Graphic : UIBehaviour
    {
        Color _color = Color.white;
        public virtual Color color { get => _color; set => _color = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public virtual Texture mainTexture => null;
        public virtual void SetAllDirty() { SetLayoutDirty(); }
        public virtual void SetLayoutDirty() => LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        public virtual void SetNativeSize() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        string _text = "";
        public virtual string text { get => _text; set { if (_text == (value ?? "")) return; _text = value ?? ""; SetLayoutDirty(); } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public TextGenerator cachedTextGeneratorForLayout { get; } = new TextGenerator();
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            font = font, fontSize = fontSize, lineSpacing = lineSpacing, richText = supportRichText, fontStyle = fontStyle, textAnchor = alignment,
            horizontalOverflow = horizontalOverflow, verticalOverflow = verticalOverflow, generationExtents = extents, scaleFactor = 1f,
            pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f),
        };

        // No font rendering: a character is taken as half the font size wide, a line as the font size high.
        public virtual float preferredWidth => (_text ?? "").Split('\n').Max(l => l.Length) * fontSize * 0.5f;
        public virtual float preferredHeight
        {
            get
            {
                var lines = (_text ?? "").Split('\n');
                var w = rectTransform != null ? rectTransform.rect.width : 0f;
                var count = horizontalOverflow == HorizontalWrapMode.Wrap && w > 0
                    ? lines.Sum(l => Math.Max(1, Mathf.CeilToInt(l.Length * fontSize * 0.5f / w)))
                    : lines.Length;
                return count * fontSize * lineSpacing;
            }
        }
        public virtual float minWidth => 0;
        public virtual float minHeight => 0;
        public virtual float flexibleWidth => -1;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    public class Image : MaskableGraphic, ILayoutElement
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        Sprite _sprite;
        public Sprite sprite { get => _sprite; set { _sprite = value; SetAllDirty(); } }
        public Type type { get; set; }
        public override Texture mainTexture => _sprite?.texture;
        public override void SetNativeSize() { if (_sprite != null && rectTransform != null) rectTransform.sizeDelta = _sprite.rect.size; }
        public virtual float minWidth => 0;
        public virtual float minHeight => 0;
        public virtual float preferredWidth => _sprite != null ? _sprite.rect.width : 0;
        public virtual float preferredHeight => _sprite != null ? _sprite.rect.height : 0;
        public virtual float flexibleWidth => -1;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => 0;
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public override Texture mainTexture => texture;
        public override void SetNativeSize() { if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height); }
    }

    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
        public Graphic graphic => GetComponent<Graphic>();
    }

    // ---- selectables ----
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }
        protected enum SelectionState { Normal = 0, Highlighted = 1, Pressed = 2, Selected = 3, Disabled = 4 }

        static readonly List<Selectable> s_all = new List<Selectable>();
        bool _interactable = true;
        bool _pressed, _inside, _selected;

        public bool interactable { get => _interactable; set { _interactable = value; if (!value && _selected && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) EventSystem.current.SetSelectedGameObject(null); } }
        public Transition transition { get; set; } = Transition.ColorTint;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public Animator animator => GetComponent<Animator>();

        protected SelectionState currentSelectionState => !IsInteractable() ? SelectionState.Disabled : _pressed ? SelectionState.Pressed : _selected ? SelectionState.Selected : _inside ? SelectionState.Highlighted : SelectionState.Normal;
        protected bool IsPressed() => IsActive() && _pressed && _inside;
        protected bool IsHighlighted() => IsActive() && _inside && !_pressed;

        // Interactable only when this and every CanvasGroup above allow it.
        public virtual bool IsInteractable()
        {
            if (!_interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
                if (g != null && g.ignoreParentGroups) break;
            }
            return true;
        }

        protected override void OnEnable() { base.OnEnable(); s_all.Add(this); }
        protected override void OnDisable() { s_all.Remove(this); _pressed = _inside = false; base.OnDisable(); }

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            _pressed = true;
        }
        public virtual void OnPointerUp(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) _pressed = false; }
        public virtual void OnPointerEnter(PointerEventData eventData) => _inside = true;
        public virtual void OnPointerExit(PointerEventData eventData) => _inside = false;
        public virtual void OnSelect(BaseEventData eventData) => _selected = true;
        public virtual void OnDeselect(BaseEventData eventData) => _selected = false;
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent _onClick = new ButtonClickedEvent();

        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            _onClick.Invoke();
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Scrollbar : Selectable
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        float _value;
        public float value { get => _value; set { var v = Mathf.Clamp01(value); if (_value == v) return; _value = v; onValueChanged.Invoke(v); } }
        public float size { get; set; } = 0.2f;
        public Direction direction { get; set; }
        public RectTransform handleRect { get; set; }
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
    }

    // ---- scroll view: keeps content position; normalized positions follow content and viewport sizes ----
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, ILayoutElement, ILayoutGroup
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get; set; }
        RectTransform _viewport;
        public RectTransform viewport { get => _viewport != null ? _viewport : null; set => _viewport = value; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public bool inertia { get; set; } = true;
        public Vector2 velocity { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        protected RectTransform viewRect => viewport != null ? viewport : transform as RectTransform;

        public void StopMovement() => velocity = Vector2.zero;

        Vector2 Hidden() { var v = viewRect.rect.size; var c = content != null ? content.rect.size : Vector2.zero; return new Vector2(c.x - v.x, c.y - v.y); }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get => GetNormalizedPosition(0); set => SetNormalizedPosition(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalizedPosition(1); set => SetNormalizedPosition(value, 1); }

        // Content's lower-left offset inside the viewport, mapped to 0..1 over the hidden length.
        float GetNormalizedPosition(int axis)
        {
            if (content == null) return 0;
            var hidden = Hidden()[axis];
            var contentMin = ContentMin(axis);
            if (hidden <= 0) return contentMin > ViewMin(axis) ? 1 : 0;
            return (ViewMin(axis) - contentMin) / hidden;
        }
        void SetNormalizedPosition(float value, int axis)
        {
            if (content == null) return;
            var hidden = Hidden()[axis];
            var target = ViewMin(axis) - value * hidden;
            var delta = target - ContentMin(axis);
            if (Math.Abs(delta) < 0.01f) return;
            var ap = content.anchoredPosition;
            ap[axis] += delta;
            content.anchoredPosition = ap;
            velocity = Vector2.zero;
            ValueChanged();
        }
        // As Unity's LateUpdate: a change of the content's position or size, or of the view's size, is reported once.
        Vector2 _prevPosition; Rect _prevContent, _prevView;
        protected virtual void LateUpdate()
        {
            if (content != null && (content.anchoredPosition != _prevPosition || content.rect != _prevContent || viewRect.rect != _prevView)) ValueChanged();
        }
        void ValueChanged()
        {
            _prevPosition = content.anchoredPosition; _prevContent = content.rect; _prevView = viewRect.rect;
            onValueChanged.Invoke(normalizedPosition);
        }
        float ContentMin(int axis) => content.localPosition[axis] + content.rect.min[axis];
        float ViewMin(int axis) => viewRect.rect.min[axis];

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            var d = eventData.delta;
            var ap = content.anchoredPosition;
            if (horizontal) ap.x += d.x;
            if (vertical) ap.y += d.y;
            content.anchoredPosition = ap;
            ValueChanged();
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth => -1;
        public virtual float preferredWidth => -1;
        public virtual float flexibleWidth => -1;
        public virtual float minHeight => -1;
        public virtual float preferredHeight => -1;
        public virtual float flexibleHeight => -1;
        public virtual int layoutPriority => -1;
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    // ---- input field: keys come from UnityEngine.Event's queue while focused ----
    public class InputField : Selectable, IUpdateSelectedHandler, IPointerClickHandler, ISubmitHandler
    {
        public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }
        public enum CharacterValidation { None = 0, Integer = 1, Decimal = 2, Alphanumeric = 3, Name = 4, EmailAddress = 5 }
        public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }
        protected enum EditState { Continue = 0, Finish = 1 }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class EndEditEvent : UnityEvent<string> { }

        string _text = "";
        bool _focused;
        public string text { get => _text; set => SetText(value, true); }
        void SetText(string value, bool notify)
        {
            value ??= "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (_text == value) return;
            _text = value;
            caretPosition = Math.Min(caretPosition, _text.Length);
            UpdateLabel();
            if (notify) onValueChanged.Invoke(_text);
        }
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public LineType lineType { get; set; }
        public CharacterValidation characterValidation { get; set; }
        public bool readOnly { get; set; }
        public bool multiLine => lineType != LineType.SingleLine;
        public int caretPosition { get; set; }
        public int selectionAnchorPosition { get; set; }
        public int selectionFocusPosition { get; set; }
        public bool isFocused => _focused;
        public bool wasCanceled { get; private set; }
        public OnValidateInput onValidateInput { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();

        public void ActivateInputField() { if (IsActive() && IsInteractable()) { _focused = true; wasCanceled = false; caretPosition = _text.Length; } }
        public void DeactivateInputField()
        {
            if (!_focused) return;
            _focused = false;
            onEndEdit.Invoke(_text);
        }
        protected void SelectAll() { selectionAnchorPosition = 0; selectionFocusPosition = caretPosition = _text.Length; }
        protected void UpdateLabel() { if (textComponent != null) textComponent.text = _text; }
        protected override void OnDisable() { _focused = false; base.OnDisable(); }

        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) => ActivateInputField();
        public virtual void OnSubmit(BaseEventData eventData) => ActivateInputField();

        // Applies the queued key events while focused.
        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            if (!isFocused) return;
            var e = new Event();
            var consumed = false;
            while (Event.PopEvent(e))
            {
                if (e.rawType != EventType.KeyDown) continue;
                consumed = true;
                if (KeyPressed(e) == EditState.Finish) { DeactivateInputField(); break; }
            }
            if (consumed) UpdateLabel();
            eventData.Use();
        }

        protected EditState KeyPressed(Event evt)
        {
            switch (evt.keyCode)
            {
                case KeyCode.Backspace:
                    if (caretPosition > 0 && !readOnly) { var p = caretPosition - 1; text = _text.Remove(p, 1); caretPosition = p; }
                    return EditState.Continue;
                case KeyCode.Delete:
                    if (caretPosition < _text.Length && !readOnly) text = _text.Remove(caretPosition, 1);
                    return EditState.Continue;
                case KeyCode.Return:
                case KeyCode.KeypadEnter:
                    if (lineType != LineType.MultiLineNewline) { onSubmit.Invoke(_text); return EditState.Finish; }
                    break;
                case KeyCode.Escape:
                    wasCanceled = true;
                    return EditState.Finish;
            }
            var c = evt.character;
            if (c == '\r' || c == '\n') { if (!multiLine) return EditState.Continue; c = '\n'; }
            if (c == '\0' || readOnly || (c < ' ' && c != '\n')) return EditState.Continue;
            if (onValidateInput != null) c = onValidateInput(_text, caretPosition, c);
            else if (characterValidation == CharacterValidation.Integer && !char.IsDigit(c) && !(c == '-' && caretPosition == 0)) c = '\0';
            if (c == '\0') return EditState.Continue;
            if (characterLimit > 0 && _text.Length >= characterLimit) return EditState.Continue;
            var pos = Math.Min(caretPosition, _text.Length);
            text = _text.Insert(pos, c.ToString());
            caretPosition = pos + 1;
            return EditState.Continue;
        }
    }
}
