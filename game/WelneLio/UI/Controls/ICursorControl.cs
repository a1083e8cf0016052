/*
 * Control that holds a cursor, placed by grid position or index, and takes data with or without a
 * position.
 */
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public interface ICursorControl 
    {
        Cursor Cursor { get; }

        bool ShowsCursor { get; set; }

        void SetCursor(UnityEngine.Vector2Int pos);
        void SetCursor(int index);

        void SetDataContext(object data);

        void SetDataContext(object data, UnityEngine.Vector2Int pos);

        GameObject GetSelectedGameObject();
    }
}
