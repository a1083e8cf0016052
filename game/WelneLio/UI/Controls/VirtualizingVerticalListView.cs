/*
 * A vertical list view that keeps views only for the rows around the viewport. The scroll content
 * height starts as an estimate based on DefaultContentSize and spacing. It is corrected row by row
 * as the layout reports measured heights into HeightCache, and subscribers are notified after each
 * correction. On each scroll, UpdateItemsInternal turns the viewport into a band of local y
 * positions. ListItemManager then walks from the previously committed boundary rows to the rows at
 * those positions. VisibleIndexRange compares the new bounds with the old ones, so the manager can
 * disable rows outside both ranges and enable the rows that came in. The layout group then places
 * the views it receives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using GeneratedCommon;
using GeneratedCommon.Common;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    public class VirtualizingVerticalListView : VirtualizingHorizontalOrVerticalListView
    {
        /// <summary>
        /// Keyed by item index; null means the row has not been measured yet, so DefaultContentSize
        /// stands in for it in the content size.
        /// </summary>
        internal Dictionary<int, float?> HeightCache { get; } = new Dictionary<int, float?>();
        /// <summary>
        /// Tracks the live rows and the last committed index range. RefreshItems binds it to this
        /// view.
        /// </summary>
        private ListItemManager _listItems = new ListItemManager();

        private readonly Subject<Null> _scrollRectContentSizeChanged = new Subject<Null>();

        /// <summary>
        /// False until the first content size update after a clear. It decides whether the next
        /// resize restores the scroll position or schedules a forced update.
        /// </summary>
        private bool _isScrollRectContentSizeInitialized = false;
        /// <summary>
        /// Running total of every row height and gap, using measured heights where known and
        /// estimates otherwise, without padding.
        /// </summary>
        private float _scrollRectContentSize;
        /// <summary>
        /// Set when the first sized content fits inside the viewport, and consumed by LateUpdate.
        /// </summary>
        private bool _forceUpdateItems;


        public VirtualizingVerticalLayoutGroup Layout => GetComponent<VirtualizingVerticalLayoutGroup>();

        protected override void StartInternal()
        {
            // Scrolling re-evaluates the visible range, and layout passes feed measured sizes into
            // the content height.
            ScrollRect.onValueChanged.AddListener(v => UpdateItems());
            Layout.LayoutUpdated.Subscribe(sizeCache => UpdateScrollView(sizeCache));
        }

        protected override bool CanUpdate
        {
            get
            {
                if (!base.CanUpdate) return false;

                // Skips updates while elastic scrolling pulls the content past either end, where
                // the normalized position falls outside 0 to 1.
                if (ScrollRectNormalized.y < 0 || ScrollRectNormalized.y > 1)
                    return false;

                return true;
            }
        }

        protected override void OnItemAdded(object item)
        {
            // Appends an unmeasured entry at the next key, which assumes the keys run from 0
            // without gaps. With entries 0 to 2, the new row gets key 3.
            HeightCache[HeightCache.Count] = null;
        }

        protected override void ClearItemViews()
        {
            _listItems.Clear();
            HeightCache.Clear();
            Layout.Clear();
            _isScrollRectContentSizeInitialized = false;
            _forceUpdateItems = false;
            ScrollRect.StopMovement();
        }

        protected override void OnItemsUpdated()
        {
            base.OnItemsUpdated();

            RefreshItems();
        }

        private void RefreshItems()
        {
            HeightCache.Clear();

            // n rows and n - 1 gaps. With DefaultContentSize 100, spacing 10 and 5 items, the
            // estimate is 110 * 5 - 10 = 540.
            _scrollRectContentSize = (DefaultContentSize + Layout.spacing) * ItemsSource.Count - Layout.spacing;

            // Initialize clears the visible rows, so the next range query returns the initializing
            // range and the list is rebuilt from index 0; the layout restacks from the top.
            _listItems.Initialize(this);
            Layout.Clear();

            UpdateItems();
        }

        private void UpdateItems()
        {
            if (!CanUpdate) return;

            // A null or empty source has nothing to show, so the range search never runs on zero
            // items.
            if (ItemsSource != null && ItemsSource.Count > 0)
                UpdateItemsInternal();
        }

        private void UpdateItemsInternal()
        {
            var contentHeight = ItemsContainerTransform.sizeDelta.y;

            var scrollPosition = contentHeight * (1 - ScrollRectNormalized.y);

            var viewHeight = RectTransform.rect.height;

            // Positions are local y values that become more negative downward. With content height
            // 1000, view height 300 and normalized y 1 (the top), scrollPosition is 0 and the band
            // runs from margin to -300 - margin. At normalized y 0 (the bottom), scrollPosition is
            // 1000 and the band runs from -700 + margin to -1000 - margin.
            var topViewPosition = -scrollPosition + viewHeight * (1 - ScrollRectNormalized.y) + _margin;
            var bottomViewPosition = -scrollPosition - viewHeight * ScrollRectNormalized.y - _margin;

            var indexRange = _listItems.GetVisibleIndexRange(topViewPosition, bottomViewPosition, Layout.spacing, ItemsSource);

            // Rows are enabled or disabled only when the range moved or is initializing. Otherwise
            // the layout is left untouched.
            if (indexRange.IsChange)
            {
                var items = _listItems.Update(indexRange, ItemsSource);
                Layout.UpdateItems(items, _listItems.VisibleItems);
            }
        }

        public IObservable<Null> ScrollRectContentSizeChanged => _scrollRectContentSizeChanged;

        /// <summary>
        /// Each reported size replaces the earlier value for its index, or DefaultContentSize if
        /// the row was unmeasured, and the difference goes into the total. A row measured at 130
        /// against a default of 100 adds 30, and remeasuring it at 120 then subtracts 10.
        /// </summary>
        private void UpdateScrollView(IndexedItem<float>[] sizeCache)
        {
            var changed = false;

            foreach (var item in sizeCache)
            {
                HeightCache.TryGetValue(item.Index, out var current);

                var size = item.Item;

                if (current != size)
                {
                    var count = size - (current ?? DefaultContentSize);
                    HeightCache[item.Index] = size;
                    _scrollRectContentSize += count;
                    changed = true;
                }
            }

            if (changed) UpdateLayoutElementMinHeight();
        }

        private void UpdateLayoutElementMinHeight()
        {
            // Read before resizing, because changing the content height moves the normalized
            // position.
            var verticalNormalizedPosition = ScrollRect.verticalNormalizedPosition;

            // padding.vertical adds the top and bottom padding to the row total.
            var size = _scrollRectContentSize + Layout.padding.vertical;

            var rectTransform = (RectTransform) transform;
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, size);
            LayoutElement.minHeight = size;

            if (!_isScrollRectContentSizeInitialized)
            {
                // On the first sizing, content no taller than the viewport cannot be scrolled to
                // reveal more rows, so LateUpdate is asked to run the range update again.
                if (size <= ViewportSize.y)
                    _forceUpdateItems = true;
            }
            else
            {
                // Later resizes restore the earlier normalized position only when the list is at
                // rest and the scrollbar shows the content is taller than the viewport. During a
                // fling the position is left to the scroll rect.
                if (ScrollRect.velocity == Vector2.zero)
                {
                    if (IsScrollable(ScrollRect.verticalScrollbar))
                        ScrollRect.verticalNormalizedPosition = verticalNormalizedPosition;
                }
            }

            // Subscribers are notified only after the new size has been applied.
            if (_scrollRectContentSizeChanged.HasObservers)
                _scrollRectContentSizeChanged.OnNext(null);
            _isScrollRectContentSizeInitialized = true;

        }

        private bool IsScrollable(Scrollbar bar)
        {
            if (bar == null)
                return false;
            // A bar size just under 1 treats content that nearly fits as not scrollable.
            return bar.size < 0.999f;
        }

        private void LateUpdate()
        {
            if (_forceUpdateItems)
            {
                // Cleared before the call, so each request produces exactly one forced update.
                _forceUpdateItems = false;
                UpdateItems();
            }
        }

        public class ListItemManager
        {
            /// <summary>
            /// The last committed bounds. They stay 0 after the initializing pass, so the first
            /// real search starts from row 0.
            /// </summary>
            private int _minIndex;
            private int _maxIndex;

            private VirtualizingVerticalListView _owner;
            private readonly List<VirtualizingListItem> _visibleItems = new List<VirtualizingListItem>();

            internal IEnumerable<VirtualizingListItem> VisibleItems => _visibleItems;

            public void Initialize(VirtualizingVerticalListView owner)
            {
                Clear();
                _owner = owner;
            }

            public void Clear()
            {
                _minIndex = 0;
                _maxIndex = 0;
                // _owner is null before the first Initialize, so clearing an unbound manager
                // resets only its own state.
                _owner?.ViewHolder.Clear();
                _visibleItems.Clear();
            }

            public VirtualizingItemInfo[] Update(
                VisibleIndexRange range,
                IList items)
            {
                // ToArray runs the lazy iterator now, so views are enabled and disabled before the
                // bounds are committed.
                var result = UpdateInternal(
                    range,
                    items).ToArray();

                // Except initializing range. only save last range
                if (!range.IsInitializing)
                {
                    _minIndex = range.Min;
                    _maxIndex = range.Max;
                }

                return result;
            }

            private IEnumerable<VirtualizingItemInfo> UpdateInternal(
                VisibleIndexRange range,
                IList items)
            {
                if (range.IsInitializing)
                {
                    // Initializing enables only row 0, with no direction. Later updates grow the
                    // range from there.
                    foreach (var info in UpdateListItems(0, 0, items, null)) yield return info;
                }
                else
                {
                    // IsVisible is true outside VisibleMin..VisibleMax, which spans both the
                    // previous and the new range. So a row that just scrolled out stays alive
                    // until a later change of range.
                    var disableTargets = _visibleItems.Where(n => range.IsVisible(n.Index)).ToArray();
                    foreach (var target in disableTargets)
                    {
                        _owner.ViewHolder.Disable(target.Item);
                        _visibleItems.Remove(target);
                    }

                    // Only one side grows per update, and the top is checked first. New top rows
                    // are reversed so the row nearest the existing ones comes first, and they are
                    // flagged as front. With Min 3 and PrevMin 6, the order is 5, 4, 3.
                    if (range.Min < range.PrevMin)
                    {
                        var begin = range.Min;
                        var end = range.PrevMin - 1;
                        foreach (var info in UpdateListItems(begin, end, items, true).Reverse()) yield return info;
                    }
                    else if (range.Max > range.PrevMax)
                    {
                        // New bottom rows come in index order and are flagged as not front.
                        var begin = range.PrevMax + 1;
                        var end = range.Max;
                        foreach (var info in UpdateListItems(begin, end, items, false)) yield return info;
                    }
                }
            }


            private IEnumerable<VirtualizingItemInfo> UpdateListItems(
                int begin,
                int end,
                IList items,
                bool? isFrontIndex)
            {
                for (int i = begin; i <= end; i++)
                {
                    var item = items[i];

                    // An item whose view model already has a view is skipped and is not tracked a
                    // second time.
                    if (_owner.ViewHolder.GetViewByViewModel(item) != null)
                    {
                        continue;
                    }

                    var view = _owner.ViewHolder.Enable(item);
                    var listItem = new VirtualizingListItem(i, item, view);
                    
                    _visibleItems.Add(listItem);

                    yield return new VirtualizingItemInfo(listItem, isFrontIndex);
                }
            }

            public VisibleIndexRange GetVisibleIndexRange(float minPosition, float maxPosition, float layoutSpacing,
                IList items)
            {
                // With no live rows there is nothing to measure from, so the range starts over in
                // the initializing state.
                if (!_visibleItems.Any())
                    return VisibleIndexRange.InitialzingRange;

                // The average of the measured rows is computed at most once and shared by both
                // searches below; DefaultContentSize stands in while no row is measured.
                float? averageHeight = null;

                var count = items.Count;


                var min = GetCurrentIndex(
                    _minIndex,
                    minPosition,
                    layoutSpacing,
                    getAverageHeight:() =>
                    {
                        if (averageHeight != null)
                            return averageHeight.GetValueOrDefault();

                        // Averages only the measured heights. LINQ returns null when none are
                        // measured, and DefaultContentSize is used instead.
                        averageHeight =
                            _owner.HeightCache.Values.Where(x => x != null).Average() ??
                            _owner.DefaultContentSize;
                        return averageHeight.GetValueOrDefault();
                    },
                    min: 0,
                    max: count - 1);

                var max = GetCurrentIndex(
                    _maxIndex,
                    maxPosition,
                    layoutSpacing,
                    getAverageHeight:() =>
                    {
                        if (averageHeight != null)
                            return averageHeight.GetValueOrDefault();

                        averageHeight =
                            _owner.HeightCache.Values.Where(x => x != null).Average() ??
                            _owner.DefaultContentSize;
                        return averageHeight.GetValueOrDefault();
                    },
                    min: 0,
                    max: count - 1);

                // Pairs the search results with the committed bounds so the range can tell what
                // moved.
                return new VisibleIndexRange(min, _minIndex, max, _maxIndex);
            }

            /// <summary>
            /// Steps from the previous bound one row at a time until a step leaves the index
            /// unchanged, clamping to min and max. If the direction flips, it returns the index
            /// from before the flip, which stops oscillation between two rows. Example: starting at
            /// 5 with the position below row 5, the steps go to 6 and then 7, and stop once row 7
            /// contains the position.
            /// </summary>
            private int GetCurrentIndex(
                int prevIndex,
                float searchPosition, float layoutSpacing, Func<float> getAverageHeight,
                int min,
                int max)
            {
                var currentIndex = prevIndex;
                var lastFindItem = default(VirtualizingListItem);
                var isFoundListItem = true;
                int? prevDiff = null;
                while ((currentIndex = GetCurrentIndexInternal(
                               currentIndex,
                               ref lastFindItem,
                               ref isFoundListItem,
                               searchPosition,
                               layoutSpacing,
                               getAverageHeight)) != prevIndex)
                {
                    if (currentIndex < min)
                    {
                        return min;
                    }

                    if (max < currentIndex)
                    {
                        return max;
                    }

                    if (prevDiff != null && prevDiff != (currentIndex - prevIndex))
                    {
                        return prevIndex;
                    }

                    prevDiff = currentIndex - prevIndex;

                    prevIndex = currentIndex;
                }

                return currentIndex;
            }

            private int GetCurrentIndexInternal(int index, ref VirtualizingListItem lastFindItem,
                ref bool isFound,
                float searchPosition,
                float layoutSpacing,
                Func<float> getAverageHeight)
            {
                // While live rows keep being found, each step uses the real bounds of the row at
                // that index. After the first index with no live row, isFound stays false and
                // bounds are extrapolated from the last row that was found.
                if (isFound)
                {
                    var nextItem = GetListItem(index);
                    if (!nextItem.IsNull)
                    {
                        isFound = true;
                        lastFindItem = nextItem;
                        return GetIndexFromPosition(nextItem, searchPosition, layoutSpacing);
                    }

                    isFound = false;
                }

                if (!lastFindItem.IsNull)
                {
                    var rectTransform = lastFindItem.RectTransform;
                    // The top edge comes from the pivot: localPosition.y -1050 with pivot 0.5 and
                    // height 100 gives -1000, and the bottom is then -1100.
                    var top = rectTransform.localPosition.y + rectTransform.pivot.y * rectTransform.sizeDelta.y;
                    var bottom = top - rectTransform.sizeDelta.y;

                    var diff = index - lastFindItem.Index;
                    var isFront = diff < 0;
                    var averageHeight = getAverageHeight();
                    // next and back are the estimated top and bottom of the row at index, assuming
                    // every row in between has the average height. From row 10 spanning -1000 to
                    // -1100, with spacing 10 and average 100, row 12 gets -1220 and -1320, and row
                    // 8 gets -780 and -880.
                    var next = isFront
                            ? top - (layoutSpacing + averageHeight) * diff
                            : bottom - layoutSpacing - (layoutSpacing + averageHeight) * (diff - 1)
                        ;

                    var back =
                        isFront
                            ? top + layoutSpacing - (layoutSpacing + averageHeight) * (diff + 1)
                            : bottom - (layoutSpacing + averageHeight) * diff;

                    return GetIndexFromPosition(searchPosition, layoutSpacing, index, next,
                        back);
                }
                else
                {
                    // If no live row was found at all, the index is returned unchanged, which ends
                    // the search at the previous bound.
                    return index;
                }
            }

            private VirtualizingListItem GetListItem(int index)
            {
                return _visibleItems.FirstOrDefault(x => index == x.Index);
            }

            private int GetIndexFromPosition(
                VirtualizingListItem listItem,
                float pos,
                float layoutSpacing)
            {
                var prevIndex = listItem.Index;
                var top = listItem.TopPosition;
                var bottom = listItem.BottomPosition;
                return GetIndexFromPosition(pos, layoutSpacing, prevIndex, top, bottom);
            }

            private static int GetIndexFromPosition(float pos, float layoutSpacing, int index, float top, float bottom)
            {
                var currentIndex = index;
                // The spacing above a row's top and below its bottom counts as part of that row,
                // so a position inside a gap leaves the index alone. Each call moves at most one
                // step.
                if (top + layoutSpacing < pos)
                {
                    currentIndex--;
                }
                else if (bottom - layoutSpacing > pos)
                {
                    currentIndex++;
                }

                return currentIndex;
            }
        }

        /// <summary>
        /// The new bounds alongside the committed ones. VisibleMin and VisibleMax span both ranges
        /// and are taken before any adjustment.
        /// </summary>
        public struct VisibleIndexRange
        {
            private const int InvalidIndex = -1;

            public int Min { get; }
            public int PrevMin { get; }
            public int VisibleMin { get; }
            public int Max { get; }
            public int PrevMax { get; }
            public int VisibleMax { get; }

            /// <summary>
            /// An initializing range always counts as a change, so the first pass runs even though
            /// its bounds equal the previous ones.
            /// </summary>
            public bool IsChange => !(Min == PrevMin && Max == PrevMax) || IsInitializing;

            public bool IsInitializing => Min == InvalidIndex && Max == InvalidIndex;

            private bool IsReset => Min > PrevMax || Max < PrevMin;

            private bool IsFront => Min < PrevMin;

            public VisibleIndexRange(int min, int prevMin, int max, int prevMax)
            {
                Min = min;
                PrevMin = prevMin;
                VisibleMin = Math.Min(Min, PrevMin);
                Max = max;
                PrevMax = prevMax;
                VisibleMax = Math.Max(Max, PrevMax);

                // When the new range does not overlap the old one, it is stretched to touch it so
                // rows are added without a hole. Previous 5..8 and new 20..23 become 8..23, and
                // UpdateInternal then adds rows 9 to 23.
                if (IsReset)
                {
                    if (IsFront)
                        Max = PrevMin;
                    else
                        Min = PrevMax;
                }
            }

            public bool IsVisible(int index)
            {
                return index < VisibleMin || index > VisibleMax;
            }

            /// <summary>
            /// All four bounds are InvalidIndex, which is exactly what IsInitializing checks.
            /// </summary>
            public static VisibleIndexRange InitialzingRange => new VisibleIndexRange(InvalidIndex, InvalidIndex,
                InvalidIndex, InvalidIndex);
        }
    }
}
