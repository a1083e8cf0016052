/*
 * Tracks a cursor on a grid of items laid out along one axis. It maps (x, y) positions to linear
 * item indexes and back. UpdateLayout must be called with the item count and the cells per line
 * before moves are meaningful, since it sets the grid size and the last item's position.
 * AddCursorX and AddCursorY bound moves by the filled part of the grid, which may be a short last
 * row or column. They publish Overflow when a step goes past an edge, then stop or wrap as
 * RotateControl says. Selection helpers use SetToggleContent to keep one highlighted object, and
 * SendCursorChangedEvent to publish index changes.
 */
using System;
using System.Reactive.Subjects;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.GridLayoutGroup;

namespace WelneLio.UI.Controls
{
    public class Cursor
    {
        /// <summary>
        /// Horizontal means items fill along x first (row by row). Vertical means they fill along y
        /// first (column by column).
        /// </summary>
        public Axis Axis { get; private set; }
        private bool AxisIsVertical => Axis == Axis.Vertical;
        private bool AxisIsHorizontal => Axis == Axis.Horizontal;
        private Vector2Int _cursorPosition;
        public Vector2Int CursorPosition => _cursorPosition;
        public void SetCursorPosition(Vector2Int pos) => _cursorPosition = pos;
        public int GetCursorIndex() => CalcIndex(CursorPosition.x, CursorPosition.y);
        internal Vector2Int LastPosition => _lastPosition;
        public Vector2Int Size => _size; // 各要素の数
        private RotateControl _criticalBehavior;
        public Subject<CursorChangedEventArgs> CursorChanged = new Subject<CursorChangedEventArgs>();
        public Subject<OverflowStatus> Overflow = new Subject<OverflowStatus>();
        
        /// <summary>
        /// Grid position of the last item, set by UpdateLayout. It bounds the partial last row or
        /// column.
        /// </summary>
        private Vector2Int _lastPosition;
        private Vector2Int _size;

        /// <summary>
        /// Starts at int.MaxValue, so the first SendCursorChangedEvent for any real index emits.
        /// </summary>
        private int _prevCursorIndex = int.MaxValue;
        /// <summary>
        /// The object currently toggled on, switched off when another one is shown.
        /// </summary>
        private GameObject _prevGo;

        /// <summary>
        /// Published before clamping or wrapping. NewIndex is the unbounded coordinate on the moved
        /// axis and MaxIndex the largest allowed one; both are coordinates, not linear indexes.
        /// </summary>
        public struct OverflowStatus
        {
            public RotateDirection Dir { get; private set; }
            public int NewIndex { get; private set; }
            public int MaxIndex { get; private set; }

            internal OverflowStatus(RotateDirection dir, int newIndex, int maxIndex)
            {
                Dir = dir;
                NewIndex = newIndex;
                MaxIndex = maxIndex;
            }
        }

        public class CursorChangedEventArgs : EventArgs
        {
            public int Index { get; }
            public GameObject GameObject { get; }

            internal CursorChangedEventArgs(int index, GameObject gameObject)
            {
                Index = index;
                GameObject = gameObject;
            }
        }
        
        /// <summary>
        /// Edge behaviour per axis: Stop clamps to the edge, and Roll wraps to the opposite end.
        /// </summary>
        [Serializable]
        public class RotateControl
        {
            public RotateType RotateTypeX;
            public RotateType RotateTypeY;
        }

        [Serializable]
        public enum RotateType
        {
            Stop,
            Roll
        }

        public enum RotateDirection {
            Up,
            Down,
            Left,
            Right
        }

        public Cursor(Axis axis, RotateControl rotateControl)
        {
            Axis = axis;
            _criticalBehavior = rotateControl;
        }

        /// <summary>
        /// Example: horizontal with Size (4,3), position (1,2) gives 2*4+1 = 9. Vertical with Size
        /// (3,4), position (2,1) gives 2*4+1 = 9.
        /// </summary>
        private int CalcIndex(int x, int y)
        {
            return AxisIsHorizontal
                ? y * Size.x + x
                : x * Size.y + y;
        }
        
        /// <summary>
        /// Inverse of CalcIndex: with a horizontal axis and Size.x 4, index 9 gives (1,2). It is
        /// only meaningful after UpdateLayout has set a nonzero size.
        /// </summary>
        public Vector2Int ToPosition(int index)
        {
            return AxisIsHorizontal
                ? new Vector2Int(index % Size.x, index / Size.x)
                : new Vector2Int(index / Size.y, index % Size.y);
        }

        /// <summary>
        /// Returns true when the grid size changed or the cursor is past the last item, so callers
        /// re-place the cursor only then.
        /// Zero items gives a zero size.
        /// </summary>
        public bool UpdateLayout(int itemsSourceCount, int constraintCount)
        {
            var lastIndex = itemsSourceCount - 1; // 末尾要素のindex
            var currentSize = _size; // 現在の各保存
            
            if (lastIndex < 0) {
                _lastPosition = _size = Vector2Int.zero;
            } else if (AxisIsHorizontal) {
                // Example: 10 items with 4 columns gives last index 9, last position (1,2) and
                // size (4,3).
                _lastPosition.Set(lastIndex % constraintCount, lastIndex / constraintCount);
                _size.Set(constraintCount, Mathf.CeilToInt((float)itemsSourceCount / constraintCount));
            } else {
                // Example: 10 items with 4 rows gives last position (2,1) and size (3,4).
                _lastPosition.Set(lastIndex / constraintCount, lastIndex % constraintCount);
                _size.Set(Mathf.CeilToInt((float)itemsSourceCount / constraintCount), constraintCount);
            }

            // Compares with the size saved before this update.
            return currentSize != _size || (lastIndex >= 0 && GetCursorIndex() > lastIndex);
        }
        
        /// <summary>
        /// Largest x reachable in row y. Horizontal: rows above the last are full, the last row
        /// ends at the last item, and rows past it give 0. Vertical: rows below the last item's y
        /// lack the final column. Example with vertical layout and last position (2,1): row 3 gives
        /// 1 and row 0 gives 2.
        /// </summary>
        private int GetMaxPositionX(int y)
        {
            if (AxisIsHorizontal) {
                if (y > _lastPosition.y) return 0;
                if (y == _lastPosition.y) return _lastPosition.x;
                return Size.x - 1;
            } else {
                if (y > _lastPosition.y) return _lastPosition.x - 1;
                return _lastPosition.x;
            }
        }
        
        /// <summary>
        /// Mirror of GetMaxPositionX with the axes swapped: the largest y reachable in column x.
        /// </summary>
        private int GetMaxPositionY(int x)
        {
            if (AxisIsHorizontal) {
                if (x > _lastPosition.x) return _lastPosition.y - 1;
                return _lastPosition.y;
            } else {
                if (x > _lastPosition.x) return 0;
                if (x == _lastPosition.x) return _lastPosition.y;
                return Size.y - 1;
            }
        }
        
        /// <summary>
        /// The limit comes from the current row, so moving in a short last row stops or wraps
        /// early. Overflow fires even when Stop then clamps. Example: horizontal, 10 items, 4
        /// columns, cursor (1,2) with +1 gives 2, past max 1. Stop keeps 1 and Roll goes to 0,
        /// whatever the step size.
        /// </summary>
        public Vector2Int AddCursorX(int val)
        {
            var maxPosX = GetMaxPositionX(CursorPosition.y);
            var afterStep = CursorPosition.x + val;
            
            if (afterStep > maxPosX) {
                Overflow.OnNext(new OverflowStatus(RotateDirection.Right, afterStep, maxPosX));
                switch(_criticalBehavior.RotateTypeX) {
                    case RotateType.Stop: afterStep = maxPosX; break;
                    case RotateType.Roll: afterStep = 0; break;
                }
                
            } else if (afterStep < 0) {
                Overflow.OnNext(new OverflowStatus(RotateDirection.Left, afterStep, maxPosX));
                switch(_criticalBehavior.RotateTypeX) {
                    case RotateType.Stop: afterStep = 0; break;
                    case RotateType.Roll: afterStep = maxPosX; break;
                }
            }

            _cursorPosition.x = afterStep;
            return _cursorPosition;
        }
        
        /// <summary>
        /// Same as AddCursorX along y, with the limit taken from the current column. Past the end
        /// is Down and below zero is Up.
        /// </summary>
        public Vector2Int AddCursorY(int val)
        {
            var maxPosY = GetMaxPositionY(CursorPosition.x);
            var afterStep = CursorPosition.y + val;
            
            if (afterStep > maxPosY) {
                Overflow.OnNext(new OverflowStatus(RotateDirection.Down, afterStep, maxPosY));
                switch(_criticalBehavior.RotateTypeY) {
                    case RotateType.Stop: afterStep = maxPosY; break;
                    case RotateType.Roll: afterStep = 0; break;
                }
            } else if (afterStep < 0) {
                Overflow.OnNext(new OverflowStatus(RotateDirection.Up, afterStep, maxPosY));
                switch(_criticalBehavior.RotateTypeY) {
                    case RotateType.Stop: afterStep = 0; break;
                    case RotateType.Roll: afterStep = maxPosY; break;
                }
            }
            
            _cursorPosition.y = afterStep;
            return _cursorPosition;
        }

        /// <summary>
        /// Showing switches the previous object off before switching go on, so this cursor keeps
        /// one object on. Hiding leaves the remembered object unchanged.
        /// </summary>
        internal void SetToggleContent(GameObject go, bool shows)
        {
            if (shows) {
                ICursorControlExtensions.SetToggleContent(_prevGo, false);
                ICursorControlExtensions.SetToggleContent(go, true);
                _prevGo = go;
            } else {
                ICursorControlExtensions.SetToggleContent(go, false);
            }
        }

        /// <summary>
        /// Emits only when the index differs from the last one sent, so reselecting the same cell
        /// is silent.
        /// </summary>
        internal void SendCursorChangedEvent(GameObject go, int cursorIndex)
        {
            if (_prevCursorIndex != cursorIndex)
                CursorChanged.OnNext(new CursorChangedEventArgs(cursorIndex, go));
            _prevCursorIndex = cursorIndex;
        }
    }
}
