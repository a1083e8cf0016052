/*
 * A selector grid list whose cursor follows the ValtaTo layout on its items container. When items
 * change, or after layout passes, it works out the cells per line along the fill axis. It then
 * resizes the cursor's grid and moves the cursor back onto a valid cell when needed. Moving the
 * cursor goes through the ICursorControl extensions. They focus the cell's Selectable, toggle its
 * content and publish index changes.
 */
using System;
using System.Linq;
using WelneLio.UI.Controls;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// Grid list whose cursor follows the ValtaTo layout's start axis.
    /// </summary>
    public class GridListViewWithCursor : Selector, ICursorControl
    {
        /// <summary>
        /// Shared by reference with the Cursor when the cursor is first created.
        /// </summary>
        [Tooltip("カーソルが端まで行った際の挙動")]
        [SerializeField]
        private Cursor.RotateControl _rotateControl = null;
        
        /// <summary>
        /// Needs a ValtaTo on ItemsContainer; GetComponent runs on every access.
        /// </summary>
        public ValtaTo Layout => ItemsContainer.GetComponent<ValtaTo>();
        private RectTransform _itemsContainerTransform;
        public RectTransform ItemsContainerTransform => _itemsContainerTransform ?? (_itemsContainerTransform = _itemsContainer.GetComponent<RectTransform>());
        
        private Cursor _cursor = null;
        /// <summary>
        /// Built on first access using the layout's start axis at that moment. Later axis changes
        /// don't reach the existing cursor.
        /// </summary>
        public Cursor Cursor => _cursor ?? (_cursor = new Cursor(Layout.startAxis, _rotateControl));
        private int GetCursorIndex() => this.Cursor.GetCursorIndex();
        
        
        private bool AxisIsVertical => Layout.startAxis == GridLayoutGroup.Axis.Vertical;
        private bool AxisIsHorizontal => Layout.startAxis == GridLayoutGroup.Axis.Horizontal;
        
        /// <summary>
        /// Converts the layout constraint into the number of cells per line along the start axis.
        /// Example: vertical axis, FixedColumnCount 3 and 10 items gives ceil(10/3) = 4 cells per
        /// column. Flexible returns false, so the caller measures item positions instead.
        /// </summary>
        private bool TryGetConstraintCount(int itemCount, out int constraintCount)
        {
            switch (Layout.startAxis) {
                case GridLayoutGroup.Axis.Horizontal:
                    switch (Layout.constraint) {
                        case GridLayoutGroup.Constraint.Flexible:
                            constraintCount = 0;
                            return false;
                        
                        case GridLayoutGroup.Constraint.FixedColumnCount:
                            constraintCount = Layout.constraintCount;
                            return true;
                        
                        case GridLayoutGroup.Constraint.FixedRowCount:
                            constraintCount = Mathf.CeilToInt((float)itemCount / Layout.constraintCount);
                            return true;
                    }
                    break;

                case GridLayoutGroup.Axis.Vertical:
                    switch (Layout.constraint) {
                        case GridLayoutGroup.Constraint.Flexible:
                            constraintCount = 0;
                            return false;
                        
                        case GridLayoutGroup.Constraint.FixedColumnCount:
                            constraintCount = Mathf.CeilToInt((float)itemCount / Layout.constraintCount);
                            return true;
                        
                        case GridLayoutGroup.Constraint.FixedRowCount:
                            constraintCount = Layout.constraintCount;
                            return true;
                    }
                    break;
            }

            constraintCount = 0;
            return false;
        }

        private bool _showsCursor = true;
        public bool ShowsCursor
        {
            get
            {
                return _showsCursor;
            }
            set
            {
                // The show or hide is applied before the flag is stored.
                this.ShowCursor(value);
                _showsCursor = value;
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            // Layout passes are throttled by frame before the grid is recounted from the laid-out
            // items.
            Disposables.Add(Layout.LayoutUpdated
                                  .ThrottleFrame(0)
                                  .Subscribe(() => OnLayoutUpdated()));
        }


        /// <summary>
        /// Counts the leading items that share the first item's line coordinate: y when horizontal,
        /// x when vertical. Example: y values 0, 0, 0, -100 give 3. It depends on items already
        /// being positioned, which is why only the layout-pass handler calls it.
        /// </summary>
        private int CalcConstraintCount()
        {
            var values = AxisIsHorizontal
                             ? Items.Select(x => x.transform.localPosition.y).ToArray()
                             : Items.Select(x => x.transform.localPosition.x).ToArray();
            
            if (values.Length == 0) return 0;
            
            var current = values[0];
            var colCount = 1;
            for (; colCount < values.Length; colCount++) {
                if (values[colCount] != current) {
                    break;
                }
            }

            return colCount;
        }

        private void OnLayoutUpdated()
        {
            if (ItemsSource == null) return;

            if (!TryGetConstraintCount(ItemsSource.Count, out var constraintCount)) {
                constraintCount = CalcConstraintCount();
            }
            
            UpdateLayout(ItemsSource.Count, constraintCount);
        }

        /// <summary>
        /// Moves the cursor only when Cursor.UpdateLayout reports a change. A cursor past the last
        /// item moves to LastPosition; for example, cursor index 11 with 10 items moves to the last
        /// item.
        /// </summary>
        private void UpdateLayout(int itemCount, int constraintCount)
        {
            if (Cursor.UpdateLayout(itemCount, constraintCount)) {
                var newPos = Cursor.CursorPosition;
                var currentIndex = GetCursorIndex();
                if (currentIndex >= itemCount)
                    newPos = Cursor.LastPosition;
                SetCursor(newPos);
            }
        }

        protected override void OnItemsUpdated()
        {
            base.OnItemsUpdated();
            if (ItemsSource == null) return;
            
            var itemCount = ItemsSource.Count;
            // Only fixed constraints are handled here. Flexible layouts wait for the layout pass,
            // because counting them needs item positions.
            if (TryGetConstraintCount(itemCount, out var constraintCount)) {
                UpdateLayout(itemCount, constraintCount);
            }
        }

        /// <summary>
        /// Stores the position without bounds checks, then selects the cell and publishes any index
        /// change.
        /// </summary>
        public void SetCursor(Vector2Int pos)
        {
            this.Cursor.SetCursorPosition(pos);
            this.SetSelected();
        }
        
        public void SetCursor(int index)
        {
            SetCursor(Cursor.ToPosition(index));
        }
        
        public void SetDataContext(object data)
        {
            DataContext = data;
        }
        
        public void SetDataContext(object data, Vector2Int pos)
        {
            // The cursor is set first, so anything run by the DataContext assignment sees the new
            // position.
            Cursor.SetCursorPosition(pos);
            DataContext = data;
        }

        private GameObject GetCellView(int index)
        {
            // Returns null when there are no items or the index is past the end. Otherwise the
            // view is the one ViewHolder maps to that item.
            if (ItemsSource == null || index + 1 > ItemsSource.Count) return null;

            var vm = ItemsSource[index];
            var view = this.ViewHolder.GetViewByViewModel(vm);
            return view;
        }

        public GameObject GetSelectedGameObject()
        {
            return GetCellView(GetCursorIndex());
        }
    }
}
