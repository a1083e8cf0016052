/*
 * At runtime this vertical layout stacks only the visible items given to UpdateItems, sizing each
 * by its preferred height, and reports every height it sets, with the item index, through
 * LayoutUpdated. On the next vertical pass the first run stacks from the top padding. Later runs
 * keep the first visible item's top, restack the rest below it, and then place each newly added
 * item beside a neighbor. Clear makes the next pass start over.
 */
using System.Collections.Generic;
using System.Reactive.Subjects;
using GeneratedCommon.Common;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    public readonly struct VirtualizingItemInfo
    {
        public readonly VirtualizingListItem Item;
        /// <summary>
        /// True puts the item above the next active visible item; false or null puts it below the
        /// previous one.
        /// </summary>
        public readonly bool? IsFrontIndex;

        public VirtualizingItemInfo(VirtualizingListItem item, bool? isFrontIndex = null)
        {
            Item = item;
            IsFrontIndex = isFrontIndex;
        }
    }

    public class VirtualizingVerticalLayoutGroup : VerticalLayoutGroup
    {
        public bool AlignmentIsUpper =>
            childAlignment is TextAnchor.UpperLeft or TextAnchor.UpperCenter or TextAnchor.UpperRight;

        public bool AlignmentIsLower =>
            childAlignment is TextAnchor.LowerLeft or TextAnchor.LowerCenter or TextAnchor.LowerRight;

        static bool IsEditing => (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor) && !Application.isPlaying;

        Subject<IndexedItem<float>[]> _layoutUpdated;
        bool _initialized;

        VirtualizingItemInfo[] _updateItems;
        VirtualizingListItem[] _visibleItems;

        public IObservable<IndexedItem<float>[]> LayoutUpdated =>
            _layoutUpdated ?? (_layoutUpdated = new Subject<IndexedItem<float>[]>());

        internal void Clear()
        {
            _initialized = false;
            _updateItems = null;
            _visibleItems = null;
        }

        internal void UpdateItems(VirtualizingItemInfo[] updateItems, IEnumerable<VirtualizingListItem> visibleItems)
        {
            _updateItems = updateItems;
            _visibleItems = visibleItems.OrderBy(x => x.Index).ToArray();

            SetDirty();
        }

        public override void SetLayoutVertical()
        {
            // In the editor outside play mode the base layout runs first, and the custom pass
            // still follows when items exist.
            if (IsEditing) base.SetLayoutVertical();

            if (_visibleItems?.Any() ?? false)
            {
                var items = _initialized
                    ? UpdateListItemsVertical(_updateItems).ToArray()
                    : UpdateListItemsVerticalForInitialize().ToArray();

                // New items are placed beside neighbors only on the pass right after UpdateItems,
                // because the list is dropped here.
                _initialized = true;
                _updateItems = null;
                _layoutUpdated?.OnNext(items);
            }
        }

        /// <summary>
        /// Stacks active items downward from the top padding, with position meaning distance below
        /// the top edge: padding 10, heights 40 and 60 and spacing 5 put the tops at 10 and 55.
        /// </summary>
        protected IEnumerable<IndexedItem<float>> UpdateListItemsVerticalForInitialize()
        {
            const int axis = 1;
            float pos = padding.top;

            foreach (var item in _visibleItems.Where(x => x.View.activeInHierarchy).OrderBy(x => x.Index))
            {
                var rect = item.RectTransform;
                float size = item.PreferredHeight;
                base.SetChildAlongAxis(rect, axis, pos, size);
                yield return new IndexedItem<float>(size, item.Index);

                pos += size + spacing;
            }
        }

        IEnumerable<IndexedItem<float>> UpdateListItemsVertical(IEnumerable<VirtualizingItemInfo> updateItems)
        {
            var pos = 0f;
            var isFirst = true;

            foreach (var item in _visibleItems
                         .Where(x => x.View.activeInHierarchy)
                         .OrderBy(x => x.Index)
            )
            {
                // Items being added skip the restack and are placed in the second loop.
                if (updateItems?.Any(x => x.Item.Index == item.Index) ?? false) continue;

                var rect = item.RectTransform;
                var size = item.PreferredHeight;

                if (isFirst)
                {
                    // The first restacked item keeps its top edge, converted to a distance below
                    // the top: at y -200 with height 50 and pivot 0.5 the top is -175, so pos is
                    // 175. Item 0 restarts at the top padding instead.
                    if (item.Index == 0)
                        pos = padding.top;
                    else
                        pos = -(rect.localPosition.y + rect.sizeDelta.y * (1 - rect.pivot.y));

                    isFirst = false;
                }

                SetChildAlongAxis(rect, 1, pos, size);
                yield return new IndexedItem<float>(size, item.Index);

                pos += spacing + size;
            }

            if (updateItems == null) yield break;

            // 2. 新規分
            foreach (var item in updateItems)
            {
                float size = item.Item.PreferredHeight;
                var front = item.IsFrontIndex.GetValueOrDefault();

                // The neighbor must exist among the active visible items, because First and Last
                // throw otherwise.
                VirtualizingListItem view = front
                    ? _visibleItems.First(x => x.View.activeInHierarchy && x.Index > item.Item.Index)
                    : _visibleItems.Last(x => x.View.activeInHierarchy && x.Index < item.Item.Index);

                var viewSize = view.PreferredHeight;
                var rect = view.RectTransform;

                // A neighbor whose rect height differs from its preferred height is first resized
                // in place, keeping its top edge, so the edges read below match its preferred
                // height.
                if (rect.sizeDelta.y != viewSize)
                {
                    var topPos = -(rect.localPosition.y + rect.sizeDelta.y * (1 - rect.pivot.y));
                    SetChildAlongAxis(rect, 1, topPos, viewSize);
                    yield return new IndexedItem<float>(viewSize, view.Index);
                }

                float posY;
                if (front)
                {
                    // Above: the new item's bottom sits one spacing over the neighbor's top. A
                    // neighbor top of -100 with size 40 and spacing 5 gives a new top of -55.
                    posY = view.TopPosition + size + spacing;
                }
                else
                {
                    // Below: the new item's top sits one spacing under the neighbor's bottom.
                    posY = view.BottomPosition - spacing;
                }

                SetChildAlongAxis(item.Item.RectTransform, 1, -posY, size);
                yield return new IndexedItem<float>(size, item.Item.Index);
            }
        }
    }
}
