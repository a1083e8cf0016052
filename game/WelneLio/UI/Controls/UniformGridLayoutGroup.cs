/*
 * At runtime this grid layout places only the cells handed to AddUpdateCells, and it puts each one
 * at the slot given by its own Row and Column rather than by child order. In the editor outside
 * play mode it uses the standard GridLayoutGroup instead. Batches that arrive in one frame are
 * merged, and each batch marks the layout dirty. In the rebuild that follows, the horizontal pass
 * anchors and sizes the cells, and the vertical pass aligns the block they occupy and sets both
 * coordinates.
 */
using System.Linq;
using System.Reactive.Linq;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Reactive.Subjects;
using UIData;

namespace WelneLio.UI.Controls
{
    public class UniformGridLayoutGroup : GridLayoutGroup
    {
        IGridCell[] _cells;
        int _lastUpdateFrameCount = 0;
        Subject<Null> _layoutUpdated;
        /// <summary>
        /// True only in the Windows or macOS editor outside play mode, where the base grid lays out
        /// every child as usual.
        /// </summary>
        static bool IsEditing => (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor) && !Application.isPlaying;

        /// <summary>
        /// The subject is created on first read, so until something reads this property the OnNext
        /// calls below are skipped.
        /// </summary>
        public IObservable<Null> LayoutUpdated => _layoutUpdated ?? (_layoutUpdated = new Subject<Null>());

        internal void AddUpdateCells(IGridCell[] cells)
        {
            if (cells.Length == 0) return;

            var frameCount = Time.frameCount;
            // Example: calls in one frame with [A, B] and then [B, C] leave [A, B, C], with
            // duplicates dropped by the cells' default equality; a call in a later frame with [D]
            // leaves just [D].
            var newCells = _lastUpdateFrameCount == frameCount
                ? _cells.Concat(cells).Distinct().ToArray() : cells;

            if (newCells.Length == 0) return;

            _cells = newCells;
            SetDirty();
            _lastUpdateFrameCount = frameCount;
        }

        public override void CalculateLayoutInputHorizontal()
        {
            // Outside the editor the base size calculation is skipped, so at runtime only the
            // positioning passes do any work.
            if (IsEditing) base.CalculateLayoutInputHorizontal();
        }

        public override void CalculateLayoutInputVertical()
        {
            if (IsEditing) base.CalculateLayoutInputVertical();
        }

        public override void SetLayoutHorizontal()
        {
            // Starts true so that in the editor LayoutUpdated still fires after the base pass.
            var modified = true;

            if (IsEditing) base.SetLayoutHorizontal();
            else modified = SetCellsAlongAxis(0);
            if (modified) _layoutUpdated?.OnNext();
        }

        public override void SetLayoutVertical()
        {
            var modified = true;

            if (IsEditing) base.SetLayoutVertical();
            else modified = SetCellsAlongAxis(1);
            if (modified) _layoutUpdated?.OnNext();
        }

        /// <summary>
        /// Axis 0 only takes control of each cell's anchors and size. Axis 1 sizes the occupied
        /// block from the number of cells, aligns it with GetStartOffset and places each cell on
        /// both axes. It returns false only when there are no cells.
        /// </summary>
        private bool SetCellsAlongAxis(int axis)
        {
            var cells = _cells;
            if (cells == null || cells.Length == 0) return false;

            var rectChildrenCount = cells.Length;

            if (axis == 0)
            {
                for (var i = 0; i < rectChildrenCount; i++)
                {
                    var rect = cells[i].RectTransform;
                    if (rect == null) continue;

                    m_Tracker.Add(this, rect,
                        DrivenTransformProperties.Anchors |
                        DrivenTransformProperties.AnchoredPosition |
                        DrivenTransformProperties.SizeDelta);

                    // Top-left anchors make the SetChildAlongAxis offsets in the vertical pass
                    // measure from the container's top-left corner.
                    rect.anchorMin = Vector2.up;
                    rect.anchorMax = Vector2.up;
                    rect.sizeDelta = cellSize;
                }
                return true;
            }

            float width = rectTransform.rect.size.x;
            float height = rectTransform.rect.size.y;

            var cellCountX = 1;
            var cellCountY = 1;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                cellCountX = m_ConstraintCount;
                // The small subtraction keeps exact multiples from rounding up: 12 cells in 4
                // columns give ceil(2.999) = 3 rows, while 13 cells give 4.
                cellCountY = Mathf.CeilToInt(rectChildrenCount / (float)cellCountX - 0.001f);
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                cellCountY = m_ConstraintCount;
                cellCountX = Mathf.CeilToInt(rectChildrenCount / (float)cellCountY - 0.001f);
            }
            else
            {
                // Flexible: as many cells as fit. For example, width 500, horizontal padding 20,
                // spacing 10 and cell width 110 give floor(490.001 / 120) = 4 columns.
                cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
                cellCountY = Mathf.Max(1, Mathf.FloorToInt((height - padding.vertical + spacing.y + 0.001f) / (cellSize.y + spacing.y)));
            }

            int cellsPerMainAxis, actualCellCountX, actualCellCountY;
            if (startAxis == Axis.Horizontal)
            {
                cellsPerMainAxis = cellCountX;
                // Counts are clamped to the cells present, so 3 cells under 4 columns occupy a
                // block 3 wide and 1 high.
                actualCellCountX = Mathf.Clamp(cellCountX, 1, rectChildrenCount);
                actualCellCountY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(rectChildrenCount / (float)cellsPerMainAxis));
            }
            else
            {
                cellsPerMainAxis = cellCountY;
                actualCellCountY = Mathf.Clamp(cellCountY, 1, rectChildrenCount);
                actualCellCountX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(rectChildrenCount / (float)cellsPerMainAxis));
            }

            Vector2 requiredSpace = new Vector2(
                actualCellCountX * cellSize.x + (actualCellCountX - 1) * spacing.x,
                actualCellCountY * cellSize.y + (actualCellCountY - 1) * spacing.y
            );
            Vector2 startOffset = new Vector2(
                GetStartOffset(0, requiredSpace.x),
                GetStartOffset(1, requiredSpace.y)
            );

            foreach (var cell in cells)
            {
                var rectTransform = cell.RectTransform;
                if (rectTransform == null)
                {
                    continue;
                }

                // Position comes from the cell's Row and Column, not from its place in the array:
                // column 2 with start 5, cell width 100 and spacing 10 lands at x = 5 + 220 = 225.
                SetChildAlongAxis(rectTransform, 0, startOffset.x + (cellSize[0] + spacing[0]) * cell.Column, cellSize[0]);
                SetChildAlongAxis(rectTransform, 1, startOffset.y + (cellSize[1] + spacing[1]) * cell.Row, cellSize[1]);

            }
            return true;
        }
    }
}
