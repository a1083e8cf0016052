/*
 * Shows a ScrollRect's scrollbar handles only while scrolling, and turns off scrolling on an axis
 * whose content fits. Start sets the view to a position based on each scrollbar's direction, makes
 * the bars non-interactive and hides their handles. It also subscribes to scroll changes so the
 * enabled axes follow the bar sizes. A drag fades the handles in. Update fades them out once the
 * drag has ended and the scroll speed has dropped. The _dragging and _scrolling flags carry this
 * state between the drag handlers and Update.
 */
namespace WelneLio.UI.Controls
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [RequireComponent(typeof(ScrollRect))]
    public class ScrollRectBehaviour : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        ScrollRect _scrollRect;
        Scrollbar _horizontalScrollbar, _verticalScrollbar;

        public ScrollRect scrollRect
        {
            get
            {
                if (this._scrollRect == null) this._scrollRect = GetComponent<ScrollRect>();

                return this._scrollRect;
            }
        }

        public Scrollbar horizontalScrollbar
        {
            get
            {
                if (this._horizontalScrollbar == null)
                {
                    this._horizontalScrollbar = this.scrollRect.horizontalScrollbar;
                }

                return this._horizontalScrollbar;
            }
        }

        public Scrollbar verticalScrollbar
        {
            get
            {
                if (this._verticalScrollbar == null)
                {
                    this._verticalScrollbar = this.scrollRect.verticalScrollbar;
                }

                return this._verticalScrollbar;
            }
        }

        void Start()
        {
            int horizontalOffset = 0;
            int verticalOffset = 0;

            if (this.horizontalScrollbar != null)
            {
                // LeftToRight maps to 0 and any other direction maps to 1. For the vertical bar,
                // TopToBottom maps to 0 and any other direction to 1. An axis with no scrollbar
                // keeps 0.
                horizontalOffset = this.horizontalScrollbar.direction == Scrollbar.Direction.LeftToRight ? 0 : 1;
                this.InitializeScrollbarSettings(this.horizontalScrollbar);
            }
            if (this.verticalScrollbar != null)
            {
                verticalOffset = this.verticalScrollbar.direction == Scrollbar.Direction.TopToBottom ? 0 : 1;
                this.InitializeScrollbarSettings(this.verticalScrollbar);
            }

            this.scrollRect.normalizedPosition = new Vector2(horizontalOffset, verticalOffset);

            // A zero duration hides both handles at once.
            this.FadeScrollbar(0, false);
            this.UpdateScrollRect();
            // Every scroll change re-evaluates both axes, so content that grows or shrinks turns
            // its axis on or off.
            this.scrollRect.onValueChanged.AddListener((v) => this.UpdateScrollRect());
        }

        /// <summary>
        /// These hold the last values written to the ScrollRect. Because they start as true, a
        /// first check that finds an axis scrollable writes nothing.
        /// </summary>
        private bool _horizontal = true;
        private bool _vertical = true;

        void UpdateScrollRect()
        {
            bool curHorizontal = this.IsScrollable(this.horizontalScrollbar);
            if (this._horizontal != curHorizontal)
            {
                this._horizontal = curHorizontal;
                this.scrollRect.horizontal = this._horizontal;
            }

            bool curVertical = this.IsScrollable(this.verticalScrollbar);
            if (this._vertical != curVertical)
            {
                this._vertical = curVertical;
                this.scrollRect.vertical = this._vertical;
            }
        }

        private bool _dragging = false;

        private bool _scrolling = false;

        Color32 barColor = new Color32(178, 145, 105, 255);

        void Update()
        {
            if (this._scrolling && !this._dragging)
            {
                // A SqrMagnitude below 10 means a speed under about 3.16 units per second, so
                // inertia has nearly stopped.
                if (Vector2.SqrMagnitude(this._scrollRect.velocity) < 10f)
                {
                    // FadeScrollber fades over 0.2 s, and only when at least one bar reports
                    // scrollable content.
                    this.FadeScrollber(false);
                    this._scrolling = false;
                }
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            this._dragging = true;
            // _scrolling stays true after OnEndDrag, so Update can wait for inertia to settle
            // before hiding the handles.
            this._scrolling = true;

            this.FadeScrollber(true);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            this._dragging = false;
        }

        void InitializeScrollbarSettings(Scrollbar bar)
        {
            bar.transition = Selectable.Transition.None;
            bar.interactable = false;
            var image = bar.handleRect.GetComponent<Image>();
            // Only a handle whose color is pure white is recolored, so a color set in the editor
            // is kept.
            if (image.color == Color.white) image.color = this.barColor;
        }

        void FadeScrollber(bool fadeIn)
        {
            if (this.IsScrollable(this.horizontalScrollbar)) this.FadeScrollbar(0.2f, fadeIn);
            if (this.IsScrollable(this.verticalScrollbar)) this.FadeScrollbar(0.2f, fadeIn);
        }

        bool IsScrollable(Scrollbar bar)
        {
            if (bar == null) return false;

            // A missing bar, or a size of 0.999 or more, counts as not scrollable.
            var sizeCheck = bar.size < 0.999f;
            return sizeCheck;
        }

        void FadeScrollbar(float duration, bool fadeIn)
        {
            if (this.horizontalScrollbar != null) this.FadeScrollbar(this.horizontalScrollbar, duration, fadeIn);
            if (this.verticalScrollbar != null) this.FadeScrollbar(this.verticalScrollbar, duration, fadeIn);
        }

        void FadeScrollbar(Scrollbar bar, float duration, bool fadeIn)
        {
            // ignoreTimeScale is true, so the fade still runs when the time scale is 0.
            bar.handleRect.GetComponent<Graphic>().CrossFadeAlpha(fadeIn ? 1 : 0, duration, true);
        }

        public float VerticalNormalizedPosition
        {
            get
            {
                var p = this.scrollRect.verticalNormalizedPosition;

                // Elastic overscroll can push the raw position outside 0..1; the clamp keeps the
                // returned value in range.
                return Mathf.Clamp(p, 0, 1);
            }
        }

        public void SetVerticalNormalizedPosition(float? value)
        {
            // Without a vertical scrollbar the call does nothing, even for null.
            if (this.verticalScrollbar == null) return;

            // A non-null value is applied on the vertical scrollbar's next value change. The
            // listener then removes itself, so it runs once.
            if (value != null)
            {
                // Declared as null first so the lambda can refer to itself when it unsubscribes.
                UnityEngine.Events.UnityAction<float> onValueChanged = null;
                onValueChanged = (_) =>
                {
                    this.scrollRect.verticalNormalizedPosition = value.Value;
                    this.verticalScrollbar.onValueChanged.RemoveListener(onValueChanged);
                };
                this.verticalScrollbar.onValueChanged.AddListener(onValueChanged);
            }
            else this.scrollRect.verticalNormalizedPosition = 1f;
        }
    }
}
