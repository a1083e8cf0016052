/*
 * Links a control's Cursor with Unity's EventSystem. Selecting a cell moves EventSystem focus to
 * the cell's Selectable, switches its IToggleContent on and sends the cursor-changed event. Moves
 * go through the Cursor's stepping logic and then back into the control's SetCursor, which selects
 * again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    public static class ICursorControlExtensions
    {
        internal static void ShowCursor(this ICursorControl cursorControl, bool shows)
        {
            // The EventSystem selection is cleared even when hiding, so hiding leaves nothing
            // selected.
            ResetSelectedGameObject();

            var go = cursorControl.GetSelectedGameObject();
            if (go != null) {
                if (shows) {
                    SetSelectedGameObject(go);
                    cursorControl.Cursor.SetToggleContent(go, true);
                } else {
                    cursorControl.Cursor.SetToggleContent(go, false);
                }
            }
        }

        /// <summary>
        /// Does nothing without a cell object. Focus and toggle change only while the cursor is
        /// shown, but the changed event is sent either way.
        /// </summary>
        internal static void SetSelected(this ICursorControl cursorControl)
        {
            var cursorGo = cursorControl.GetSelectedGameObject();
            if (cursorGo == null) return;
            if (cursorControl.ShowsCursor) {
                ResetSelectedGameObject();
                SetSelectedGameObject(cursorGo);
                cursorControl.Cursor.SetToggleContent(cursorGo, true);
            }
            cursorControl.Cursor.SendCursorChangedEvent(cursorGo, cursorControl.Cursor.GetCursorIndex());
        }
        
        public static void AddCursorX(this ICursorControl cursorControl, int val)
        {
            // A zero step returns early, so no Overflow fires and nothing is reselected.
            if (val == 0) return;

            var newPos = cursorControl.Cursor.AddCursorX(val);
            cursorControl.SetCursor(newPos);
        }

        public static void AddCursorY(this ICursorControl cursorControl, int val)
        {
            if (val == 0) return;
            
            var newPos = cursorControl.Cursor.AddCursorY(val);
            cursorControl.SetCursor(newPos);
        }

        private static void ResetSelectedGameObject()
        {
            var current = EventSystem.current.currentSelectedGameObject;
            if (current == null) return;
            EventSystem.current.SetSelectedGameObject(null);
        }

        /// <summary>
        /// Looks on the object first, then its children. An object with no Selectable is left
        /// unselected.
        /// </summary>
        private static void SetSelectedGameObject(GameObject go)
        {
            var selectable = go.GetComponent<Selectable>();
            if (selectable == null)
                selectable = go.GetComponentInChildren<Selectable>();
            if (selectable is null) return;
            selectable.Select();
        }

        /// <summary>
        /// A null object or a missing IToggleContent is a silent no-op.
        /// </summary>
        internal static void SetToggleContent(GameObject go, bool val)
        {
            if (go == null) return;
            var i = go.GetComponent<IToggleContent>();
            if (i is null) return;
            i.IsOn = val;
        }
    }
}
