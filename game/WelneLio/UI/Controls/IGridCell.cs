/*
 * A cell's row, column and RectTransform within a grid layout.
 */
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public interface IGridCell
    {
        int Row { get; }
        int Column { get; }
        RectTransform RectTransform { get; }
    }
}
