/*
 * A virtualizing grid list with a cursor. The cursor's fill axis follows the scroll orientation:
 * vertical scrolling fills rows first. When items change, it resizes the cursor grid to the page's
 * cells per line and clamps the cursor to the last item. Setting the cursor scrolls the ScrollRect
 * so the cell comes into view, then selects it. The scroll is animated with a sine ease unless the
 * speed is zero or less. Each new scroll cancels the previous animation.
 */
using System;
using GeneratedCommon.Tasks;
using WelneLio.Collections;
using WelneLio.Support.Unity;
using WelneLio.Timeline;
using WelneLio.UI.Controls;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    public class VirtualizingGridListViewWithCursor : VirtualizingGridListView, ICursorControl
    {
        [Tooltip("カーソルが端まで行った際の挙動")]
        [SerializeField]
        private Cursor.RotateControl _rotateControl = null;

        /// <summary>
        /// Length of the cursor-move scroll animation, passed on as milliseconds. Zero or less
        /// jumps straight to the target.
        /// </summary>
        [Tooltip("カーソル移動でのスクロール速度")]
        [SerializeField] 
        private int ScrollSpeedMesc = 120;

        private Cursor _cursor = null;
        /// <summary>
        /// Vertical scrolling fills rows first, so the cursor uses the horizontal axis, and
        /// horizontal scrolling uses the vertical axis.
        /// </summary>
        public Cursor Cursor => _cursor ??
                                (_cursor = new Cursor(
                                    Orientation == Orientation.Vertical
                                        ? GridLayoutGroup.Axis.Horizontal
                                        : GridLayoutGroup.Axis.Vertical, _rotateControl));

        private int GetCursorIndex() => this.Cursor.GetCursorIndex();
        /// <summary>
        /// Cells per line along the fill axis: columns in a page when scrolling vertically, rows
        /// otherwise.
        /// </summary>
        private int ConstraintCount => Orientation == Orientation.Vertical ? ColumnsInPage : RowsInPage;
        
        private bool _showsCursor = true;
        public bool ShowsCursor
        {
            get
            {
                return _showsCursor;
            }
            set
            {
                this.ShowCursor(value);
                _showsCursor = value;
            }
        }
        
        protected override void StartInternal()
        {
            base.StartInternal();
            // After each throttled layout pass, the current cell is selected again so focus and
            // toggle follow the cells that pass placed.
            Disposables.Add(Layout.LayoutUpdated
                                  .ThrottleFrame(0)
                                  .Subscribe(() => { this.SetSelected(); }));
        }
        
        public void SetCursor(int index)
        {
            SetCursor(Cursor.ToPosition(index));
        }

        protected override void OnItemsUpdated()
        {
            base.OnItemsUpdated();
            // The result is ignored: the cursor is always re-placed. A cursor past the end moves
            // to the last item, and the scroll jumps with speed 0.
            this.Cursor.UpdateLayout(ItemsSource.Count, ConstraintCount);
            var newPos = Cursor.CursorPosition;
            var currentIndex = GetCursorIndex();
            if (currentIndex >= ItemsSource.Count)
                newPos = Cursor.LastPosition;
            SetCursor(newPos, 0);
        }

        public void SetCursor(Vector2Int pos)
        {
            SetCursor(pos, ScrollSpeedMesc);
        }
        
        public void SetCursor(Vector2Int pos, int scrollSpeedMesc)
        {
            // Scrolling starts before selection. With speed above 0, selection runs while the
            // animation is still moving.
            this.Cursor.SetCursorPosition(pos);
            Scroll(Cursor.CursorPosition, scrollSpeedMesc);
            this.SetSelected();
        }

        public void SetDataContext(object data)
        {
            DataContext = data;
        }
        
        public void SetDataContext(object data, Vector2Int pos)
        {
            Cursor.SetCursorPosition(pos);
            DataContext = data;
        }

        public GameObject GetSelectedGameObject()
        {
            return GetCellView(GetCursorIndex());
        }

        /// <summary>
        /// Works in pixels along the scroll axis, measured from the content start. Vertical
        /// positions are flipped because Unity's vertical value 1 is the top. It scrolls only when
        /// the cell lies outside the view, aligning the cell start with the view start or the cell
        /// end with the view end. Example: cell 100, spacing 10, no padding, 10 cells, view 300
        /// gives content 1090 and scrollable 790. At the top, cell 3 spans 330–430 and 430 &gt;
        /// 300, so the target is (430−300)/790 ≈ 0.165, set as 1−0.165 ≈ 0.835 for vertical.
        /// </summary>
        private void Scroll(Vector2 pos, int speed)
        {
            var horizontal = Orientation == Orientation.Horizontal;

            var cursorPos = horizontal ? pos.x : pos.y;
            
            var spacing = horizontal ? Layout.spacing.x : Layout.spacing.y;
            var padding = Layout.padding;
            var paddingStart = horizontal ? padding.left : padding.top;
            var paddingEnd = horizontal ? padding.right : padding.bottom;
            
            var pos01 = horizontal ? ScrollRect.horizontalNormalizedPosition : ScrollRect.verticalNormalizedPosition;
            pos01 = horizontal ? pos01 : 1f - pos01;
            var cellCount = horizontal ? Cursor.Size.x : Cursor.Size.y;
            
            
            var viewSize = horizontal ? ScrollRect.viewport.rect.size.x : ScrollRect.viewport.rect.size.y;
            var cellSize = horizontal ? Layout.cellSize.x : Layout.cellSize.y;
            
            var contentSize = (cellSize + spacing) * cellCount + paddingStart + paddingEnd - spacing;
            
            var scrollableSize = contentSize - viewSize;
            var viewStart = scrollableSize * pos01;
            var viewEnd = scrollableSize * pos01 + viewSize - paddingEnd;
            
            var cursorSize = (cellSize + spacing) * cursorPos + paddingStart;
            var cursorEnd = (cellSize + spacing) * cursorPos + cellSize + paddingStart;

            if (viewStart > cursorSize) {
                var newPos01 = (cursorSize - paddingStart) / scrollableSize;
                newPos01 = horizontal
                               ? newPos01
                               : 1f - newPos01;
                SetNormalizedPosition(horizontal, newPos01, speed);
            } else if (cursorEnd > viewEnd) {
                var newPos01 = (cursorEnd - viewSize + paddingEnd) / scrollableSize;
                newPos01 = horizontal
                               ? newPos01
                               : 1f - newPos01;
                SetNormalizedPosition(horizontal, newPos01, speed);
            }
        }
        
        /// <summary>
        /// Source for the running scroll animation, replaced on each SetNormalizedPosition call.
        /// </summary>
        private System.Threading.CancellationTokenSource _scrollCts;
        private void SetNormalizedPosition(bool isHorizontal, float targetPos, int speed)
        {
            // Cancels any running animation, so only the latest target drives the ScrollRect.
            if (_scrollCts != null) _scrollCts.Cancel();
            
            // The new source is created from CancelOnDestroy, so the animation is also cancelled
            // with the control.
            _scrollCts = CancelOnDestroy.ToCancellationTokenSourceOneWay();

            FloatAnimation anim;

            if (speed <= 0) {
                if (isHorizontal)
                    ScrollRect.horizontalNormalizedPosition = targetPos;
                else
                    ScrollRect.verticalNormalizedPosition = targetPos;
            } else {
                var current = isHorizontal
                                  ? ScrollRect.horizontalNormalizedPosition
                                  : ScrollRect.verticalNormalizedPosition;
                anim = CreateMoveAnimation(current, targetPos, speed);
                anim.StartAsync(() => {
                    if (isHorizontal)
                        ScrollRect.horizontalNormalizedPosition = anim.Value;
                    else
                        ScrollRect.verticalNormalizedPosition = anim.Value;
                } ,_scrollCts.Token).FireAndForget();
            }
        }

        /// <summary>
        /// Eases from "from" to "to" with sine in-out over the given duration, playing once with no
        /// reverse.
        /// </summary>
        private static FloatAnimation CreateMoveAnimation(float from, float to, int msec)
        {
            var anim = new FloatAnimation()
            {
                Duration = new Duration(msec),
                From = from,
                To = to,
                AutoReverse = false,
                RepeatBehavior = RepeatBehavior.Once,
                EasingFunction = new SineEase() { Mode = EasingMode.EaseInOut },
            };

            return anim;
        }
    }
}
