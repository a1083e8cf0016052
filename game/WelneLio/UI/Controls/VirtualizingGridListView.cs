/*
 * A scrolling grid that binds views only for the rows (vertical) or columns (horizontal) in view,
 * plus a margin on each side. On each scroll change it computes the first line from the content
 * position and asks GridCellPool for that line range. The pool unbinds views whose line left the
 * range, binds items in newly entered lines and returns those new cells to
 * UniformGridLayoutGroup.AddUpdateCells for placement. When the item source changes, the container
 * is resized to the whole grid and the pool is reset and refilled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using WelneLio.UI.Controls;
using UIData;

namespace WelneLio.UI.Controls
{
    public class VirtualizingGridListView : LayoutSelector
    {
        /// <summary>
        /// Extra lines bound beyond each edge of the visible page; this value is counted twice in
        /// MarginedRowsInPage and MarginedColumnsInPage.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("MarginRows")]
        int MarginCount = DefaultMargin;
        /// <summary>
        /// When false, every items update scrolls back to the top-left corner.
        /// </summary>
        [SerializeField]
        bool _keepScrollPositionOnItemsUpdated = false;

        public static int DefaultMargin { get; set; } = 3;
        public UniformGridLayoutGroup Layout => ItemsContainer.GetComponent<UniformGridLayoutGroup>();

        private void OnScrollValueChanged(Vector2 v) => UpdateItems();

        /// <summary>
        /// A bound view with its item and grid slot. default(GridCell), whose View is null, marks a
        /// free slot in the pool.
        /// </summary>
        struct GridCell : IGridCell
        {
            public static readonly GridCell Empty = default(GridCell);

            public GameObject View { get; private set; }
            public object DataContext { get; private set; }
            public int Row { get; private set; }
            public int Column { get; private set; }
            public RectTransform RectTransform => View != null ? View.GetComponent<RectTransform>() : null;

            public bool IsEmpty => View == null;

            public GridCell(GameObject view, object item, int row, int column)
            {
                View = view;
                DataContext = item;
                Row = row;
                Column = column;
            }
        }
        
        /// <summary>
        /// Remembers the bound line range and the live cells. The slots of cells that leave the
        /// range become Empty and are refilled before the list grows.
        /// </summary>
        class GridCellPool
        {
            internal IEnumerable<IGridCell> GetAvailableCells()
                => _cells.Where(x => !x.IsEmpty).Cast<IGridCell>();

            List<GridCell> _cells = new List<GridCell>();
            Orientation _orientation;
            int _min;
            int _max;

            readonly ItemViewHolder _viewHolder;

            public GridCellPool(ItemViewHolder viewHolder)
            {
                _viewHolder = viewHolder;
            }

            public void Clear()
            {
                _viewHolder.Clear();
                _cells.Clear();
                // With -1, the next Update never matches the stored range, and begin and end below
                // cover the whole requested range.
                _min = -1;
                _max = -1;
            }

            GridCell CreateGridCell(object dataContext, int row, int column)
            {
                var view = _viewHolder.GetViewByViewModel(dataContext) ?? _viewHolder.Enable(dataContext);

                return new GridCell(view, dataContext, row, column);
            }

            /// <summary>
            /// ToArray runs the iterator to its end, which is what applies its changes, including
            /// storing the new range at the end.
            /// </summary>
            public IGridCell[] Update(int min, int max, int sidewardCount, Orientation orientation, IList items)
                => UpdateInternal(min, max, sidewardCount, orientation, items).ToArray();

            IEnumerable<IGridCell> UpdateInternal(int min, int max, int sidewardCount, Orientation orientation, IList items)
            {
                if (min == _min && max == _max && _orientation == orientation) yield break;

                for (var i = 0; i < _cells.Count; i++)
                {
                    var cell = _cells[i];
                    if (cell.IsEmpty) continue;
                    // A cell's line is its Column when horizontal and its Row when vertical; cells
                    // outside [min, max] are unbound and their slot is freed.
                    if (orientation == Orientation.Horizontal && (cell.Column < min || cell.Column > max)
                        || orientation == Orientation.Vertical && (cell.Row < min || cell.Row > max))
                    {
                        _viewHolder.Disable(cell.DataContext);
                        _cells[i] = GridCell.Empty;
                    }
                }

                var begin = max < _max ? min : Math.Max(min, _max + 1);
                var end = (min > _min ? max : Math.Min(max, _min - 1)) + 1;

                if (items != null)
                {
                    var itemsCount = items.Count;

                    // cellIndex is the search cursor for free slots; once no free slot remains it
                    // stays -1, and later cells are appended.
                    for (int cellIndex = 0, i = begin; i < end; i++)
                        for (var j = 0; j < sidewardCount; j++)
                        {
                            // Line i, position j across it: in a vertical grid of 4 columns, row 3
                            // column 1 is item 13. Indices past the end and null items are
                            // skipped.
                            var index = i * sidewardCount + j;
                            if (index < 0 || index >= itemsCount) continue;

                            var item = items[index];
                            if (item == null) continue;

                            var (row, column) = orientation == Orientation.Vertical ? (i, j) : (j, i);
                            var cell = CreateGridCell(item, row, column);

                            if (cellIndex >= 0) cellIndex = _cells.FindIndex(cellIndex, x => x.IsEmpty);
                            if (cellIndex >= 0)
                            {
                                _cells[cellIndex] = cell;
                                cellIndex++;
                            }
                            else
                            {
                                _cells.Add(cell);
                            }

                            yield return cell;
                        }
                }

                _orientation = orientation;
                _min = min;
                _max = max;
            }
        }

        GridCellPool _cells;

        LayoutElement _layoutElement;
        /// <summary>
        /// Looked up on this object, then on the items container, and otherwise added to the
        /// container; the result is cached.
        /// </summary>
        public LayoutElement LayoutElement
        {
            get
            {
                if (_layoutElement == null)
                    _layoutElement = this.GetComponent<LayoutElement>();
                if (_layoutElement == null)
                    _layoutElement = ItemsContainerTransform.GetComponent<LayoutElement>();
                if (_layoutElement == null)
                    _layoutElement = ItemsContainerTransform.gameObject.AddComponent<LayoutElement>();
                return _layoutElement;
            }
        }

        /// <summary>
        /// Columns that fit the viewport width; for example, width 500, spacing 10 and cell 110
        /// give floor(510 / 120) = 4. A vertical grid with a fixed constraint uses constraintCount
        /// instead.
        /// </summary>
        protected int ColumnsInPage =>
            this.Orientation != Orientation.Vertical || Constraint == GridLayoutGroup.Constraint.Flexible
                ? Mathf.FloorToInt((ViewportSize.x + Spacing.x) / (CellWidth + Spacing.x))
                : Layout.constraintCount;

        /// <summary>
        /// A horizontal grid with a fixed constraint uses constraintCount; otherwise this is the
        /// number of rows that fit the viewport height.
        /// </summary>
        protected int RowsInPage =>
            this.Orientation == Orientation.Horizontal && Constraint != GridLayoutGroup.Constraint.Flexible
                ? Layout.constraintCount
                : Mathf.FloorToInt((ViewportSize.y + Spacing.y) / (CellHeight + Spacing.y));

        int MarginedRowsInPage => RowsInPage + MarginCount * 2;
        int MarginedColumnsInPage => ColumnsInPage + MarginCount * 2;

        /// <summary>
        /// Content width: vertical grids span one page of columns, while horizontal grids span
        /// enough columns for every item. For example, 10 items over 3 rows need 4 columns, which
        /// with cell 100 and spacing 10 is 430.
        /// </summary>
        int ColumnsWidth
        {
            get
            {
                if (this.Orientation == Orientation.Vertical)
                {
                    var columnsInPage = ColumnsInPage;
                    var width = columnsInPage * (CellWidth + Spacing.x) - Spacing.x;
                    return (int)width;
                }
                else if (this.Orientation == Orientation.Horizontal)
                {
                    var columns = (int)Mathf.Ceil(ItemsSource.Count / (float)RowsInPage);
                    var width = columns * (CellWidth + Spacing.x) - Spacing.x;
                    return (int)width;
                }
                else
                {
                    var width = Layout.constraintCount * (CellWidth + Spacing.x) - Spacing.x;
                    return (int)width;
                }
            }
        }

        /// <summary>
        /// Content height, mirroring ColumnsWidth: vertical grids span enough rows for every item,
        /// and horizontal grids span one page of rows.
        /// </summary>
        int RowsHeight
        {
            get
            {
                if (this.Orientation == Orientation.Vertical)
                {
                    var rows = (int)Mathf.Ceil(ItemsSource.Count / (float)ColumnsInPage);
                    var height = rows * (CellHeight + Spacing.y) - Spacing.y;
                    return (int)height;
                }
                else if (this.Orientation == Orientation.Horizontal)
                {
                    var rowsInPage = RowsInPage;
                    var height = rowsInPage * (CellHeight + Spacing.y) - Spacing.y;
                    return (int)height;
                }
                else
                {
                    var height = Layout.constraintCount * (CellHeight + Spacing.y) - Spacing.y;
                    return (int)height;
                }
            }
        }

        float CellWidth => CellSize.x;
        float CellHeight => CellSize.y;
        RectOffset Padding => Layout.padding;
        Vector2 CellSize => Layout.cellSize;
        Vector2 Spacing => Layout.spacing;
        GridLayoutGroup.Constraint Constraint => Layout.constraint;

        int ItemsInPage => this.Orientation == Orientation.Vertical
            ? ColumnsInPage * MarginedRowsInPage
            : MarginedColumnsInPage * RowsInPage;

        protected override void StartInternal()
        {
            _cells = new GridCellPool(this.ViewHolder);
            ScrollRect.onValueChanged.AddListener(OnScrollValueChanged);
        }

        protected override void ClearItemViews()
            => _cells?.Clear();

        /// <summary>
        /// Resizing comes first because the scroll position is normalized by the container size
        /// that UpdateScrollView sets.
        /// </summary>
        protected override void OnItemsUpdated()
        {
            base.OnItemsUpdated();
            UpdateScrollView();
            RefreshItems();
        }

        protected override void OnItemAdded(object item)
        {
        }

        void RefreshItems()
        {
            // Resetting the pool's range makes the following UpdateItems bind the whole visible
            // range again.
            _cells?.Clear();

            if (!_keepScrollPositionOnItemsUpdated)
                ScrollRect.normalizedPosition = new Vector2(0, 1);

            UpdateItems();
        }

        void UpdateScrollView()
        {
            // The grid extent plus padding becomes both the container size and the LayoutElement
            // minimums that parent layouts read.
            var sizeX = ColumnsWidth + Padding.horizontal;
            var sizeY = RowsHeight + Padding.vertical;
            ItemsContainerTransform.sizeDelta = new Vector2(sizeX, sizeY);
            LayoutElement.minWidth = sizeX;
            LayoutElement.minHeight = sizeY;
        }

        private Vector2 ScrollPosition => ScrollRect.content.anchoredPosition;

        /// <summary>
        /// Content offset as a fraction of container size. LayoutHorizontal negates x because
        /// content moves to negative x as it scrolls right, while y grows as a vertical list
        /// scrolls down.
        /// </summary>
        private Vector2 NormalizedScrollPosition
            => new Vector2(ScrollPosition.x / ItemsContainerTransform.sizeDelta.x,
                            ScrollPosition.y / ItemsContainerTransform.sizeDelta.y);

        void UpdateItems()
        {
            // Unity's overloaded == makes this true once the component is destroyed; inactive
            // objects are skipped too.
            if (this == null || !this.gameObject.activeInHierarchy) return;

            switch (Orientation)
            {
                case Orientation.Horizontal:
                    LayoutHorizontal();
                    break;
                case Orientation.Vertical:
                    LayoutVertical();
                    break;
            }
        }

        void LayoutHorizontal()
        {
            var normalizedScrollPosition = -NormalizedScrollPosition.x;
            // Positions outside 0..1, allowing a tiny negative tolerance, leave the current cells
            // in place.
            if (normalizedScrollPosition < -1E-6f || normalizedScrollPosition > 1f) return;

            var scrollPosition = ItemsContainerTransform.sizeDelta.x * normalizedScrollPosition;

            // First column, with the margin before it. Scrolled 1200 with left padding 10, cell
            // 110, spacing 10 and margin 3 gives round(1190 / 120) - 3 = 7, floored at 0. With 4
            // columns per page, maxIndex is 7 + 10 - 1 = 16.
            var indexColumn = Math.Max(0,
                Mathf.RoundToInt((scrollPosition - Padding.left) / (CellWidth + Spacing.x)) - MarginCount);
            var maxIndex = indexColumn + MarginedColumnsInPage - 1;
            var cells = _cells.Update(indexColumn, maxIndex, RowsInPage, Orientation.Horizontal, ItemsSource);

            // An unchanged range gives an empty array, which AddUpdateCells ignores.
            Layout.AddUpdateCells(cells);
        }

        void LayoutVertical()
        {
            var normalizedScrollPosition = NormalizedScrollPosition.y;
            if (normalizedScrollPosition < -1E-6f || normalizedScrollPosition > 1f) return;

            var scrollPosition = ItemsContainerTransform.sizeDelta.y * normalizedScrollPosition;

            var indexRow = Math.Max(0,
                Mathf.RoundToInt((scrollPosition - Padding.top) / (CellHeight + Spacing.y)) - MarginCount);
            var maxRow = indexRow + MarginedRowsInPage - 1;
            var cells = _cells.Update(indexRow, maxRow, ColumnsInPage, Orientation.Vertical, ItemsSource);

            Layout.AddUpdateCells(cells);
        }

        protected GameObject GetCellView(int index)
        {
            if (ItemsSource == null) return null;
            // Returns null when there is no source or when index is past its end; otherwise
            // returns the holder's view for that item.
            if (index >= ItemsSource.Count) return null;

            var dataContext = ItemsSource[index];
            return this.ViewHolder.GetViewByViewModel(dataContext);
        }
    }
}
