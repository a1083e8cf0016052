/*
 * Turns overscrolling a ScrollRect past either end into moving a range data source. The source's
 * Items are pushed into the items panel's DataContext whenever either one is set. A drag can end
 * beyond an end by at least the threshold in pixels while the source is not flagged as already at
 * that end. When it does, the control raises Refreshing and waits until the view settles back in
 * range or the timeout passes. It then moves the source and raises Refreshed.
 */
namespace WelneLio.UI.Controls
{
    using GeneratedCommon.Tasks;

    using System;
    using System.Collections;
    using System.Threading;
    using System.Threading.Tasks;

    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;

    /// <summary>
    /// 引っ張って更新(引っ張った方向に戻ったら発火)できるコントロール
    /// OnEndDragHandlerを継承したDragBehaviourが必要
    /// </summary>
    public class SwipeRefreshRangeControl : CommonView
    {
        [SerializeField]
        private float _threshold = 50f;

        [SerializeField]
        private Orientation _orientation = Orientation.Vertical;

        [SerializeField]
        private ScrollRect _scrollRect = null;

        [SerializeField]
        private DragBehaviour _dragBehaviour = null;

        [SerializeField]
        private Selector _itemsPanel;

        public Selector ItemsPanel
        {
            get { return this._itemsPanel; }
            set
            {
                this._itemsPanel = value;
                UpdateItemsSource();
            }
        }

        private IRangeDataSource _itemsSource;

        public IRangeDataSource ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                _itemsSource = value;
                UpdateItemsSource();
            }
        }

        void UpdateItemsSource()
        {
            SwipeRefreshRangeControl.UpdateItemsSource(this._itemsPanel, this._itemsSource);
        }

        static void UpdateItemsSource(ItemsControl itemsPanel, IRangeDataSource itemsSource)
        {
            // Nothing happens until both the panel and the source are set, so they can be assigned
            // in either order.
            if (itemsPanel == null || itemsSource == null) return;

            itemsPanel.DataContext = itemsSource.Items;
        }

        #region States

        private float ScrollValue => (this._orientation == Orientation.Horizontal) ?
            this._scrollRect.horizontalNormalizedPosition :
            this._scrollRect.verticalNormalizedPosition;

        /// <summary>
        /// A ScrollValue below 0 is overscroll past the start; the surplus is its magnitude, or 0
        /// when in range.
        /// </summary>
        protected bool IsPulldown => IsPull(Math.Max(0, -this.ScrollValue));

        /// <summary>
        /// The surplus is the amount past 1, or 0 when in range.
        /// </summary>
        protected bool IsPullup => IsPull(Math.Max(0, this.ScrollValue - 1));

        struct RangeChecker
        {
            private float _top, _bottom;

            public RangeChecker(float top, float bottom)
            {
                this._top = top;
                this._bottom = bottom;
            }

            public bool Contains(float value)
            {
                // Both bounds are exclusive.
                return this._bottom < value && value < this._top;
            }
        }

        private bool IsPull(float surplus)
        {
            var isHorizontal = this._orientation == Orientation.Horizontal;
            var contentRect = this._scrollRect.content.rect;
            // The view size comes from this control's RectTransform, not from the ScrollRect's
            // viewport.
            var viewRect = this.gameObject.GetComponent<RectTransform>().rect;
            var contentSize = isHorizontal ? contentRect.width : contentRect.height;
            var viewSize = isHorizontal ? viewRect.width : viewRect.height;

            // Content that fits in the view never counts as a pull.
            if (contentSize <= viewSize)
            {
                return false;
            }
            else
            {
                // Converts the normalized overscroll into pixels by multiplying it by the
                // scrollable length. Content 1000, view 400 and surplus 0.1 give 60, which passes
                // the default threshold of 50.
                return (contentSize - viewSize) * surplus >= this._threshold;               
            }
        }

        #endregion

        protected override void StartInternal()
        {
            // The pull is checked only when the drag ends. Paging is skipped when IsFrontEnd or
            // IsBackEnd shows the source is already at that end.
            this._dragBehaviour
                .OnEndDrag
                .Where(_ => this.IsPullup)
                .Where(_ => !this.ItemsSource.IsFrontEnd)
                .Subscribe(_ => RefreshingAsync(ItemsSource.MoveFront).FireAndForget());
            this._dragBehaviour
                .OnEndDrag
                .Where(_ => this.IsPulldown)
                .Where(_ => !this.ItemsSource.IsBackEnd)
                .Subscribe(_ => RefreshingAsync(ItemsSource.MoveBack).FireAndForget());
        }

        [SerializeField, Tooltip("ミリ秒")]
        private int _timeout = 2000;

        protected async Task RefreshingAsync(Action refreshAction)
        {
            this.OnRefreshing();

            var cts = new CancellationTokenSource();
            // The range is (-0.0005, 1.0005), a small tolerance on each side, so the view counts
            // as settled once it springs back.
            var rc = new RangeChecker(1f + 0.001f / 2f, 0f - 0.001f / 2f);

            // Whichever task finishes first ends the wait, and the cancel below stops the other.
            // The wait therefore lasts at most _timeout ms, 2000 by default.
            await Task.WhenAny(WaitUntilAsync(() => rc.Contains(this.ScrollValue), cts.Token), Task.Delay(_timeout, cts.Token));

            cts.Cancel();

            try
            {
                // Refreshed is raised even if refreshAction throws; the exception still propagates
                // out of the returned task.
                refreshAction();
            }
            finally
            {
                this.OnRefreshed();
            }
        }
        Task WaitUntilAsync(Func<bool> predicate, CancellationToken ct = default(CancellationToken))
        {
            return TaskHelper.StartCoroutine(WaitUntilIterator(predicate), ct);
        }

        /// <summary>
        /// Tests the predicate once per frame through a coroutine.
        /// </summary>
        IEnumerator WaitUntilIterator(Func<bool> predicate)
        {
            while (!predicate()) yield return null;
        }

        Subject<Null> _onRefreshing = new Subject<Null>();

        public IObservable<Null> Refreshing => this._onRefreshing;

        /// <summary>
        /// Null is a type here, and the event carries no data.
        /// </summary>
        protected void OnRefreshing() => this._onRefreshing.OnNext(null);

        Subject<Null> _onRefreshed = new Subject<Null>();

        public IObservable<Null> Refreshed => this._onRefreshed;

        protected void OnRefreshed() => this._onRefreshed.OnNext(null);
    }
}
