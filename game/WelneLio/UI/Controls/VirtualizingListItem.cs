/*
 * A read-only snapshot that pairs an item with its list index and view, reading geometry from the
 * view's RectTransform on each access.
 */
using UIData;
using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    public readonly struct VirtualizingListItem
    {
        public readonly int Index;
        public readonly object Item;
        public readonly GameObject View;

        public RectTransform RectTransform => View.GetComponent<RectTransform>();

        public ILayoutElement LayoutElement => View.GetComponent<ILayoutElement>();
        public float PreferredHeight => LayoutUtility.GetPreferredSize(RectTransform, 1);

        public bool IsNull => Item == null;

        /// <summary>
        /// Edges are in the parent's local space and come from the preferred height and pivot, not
        /// the current rect height. At y -100 with preferred height 40 and pivot 0.5, the top is
        /// -80 and the bottom is -120.
        /// </summary>
        public float TopPosition
        {
            get
            {
                var transform = RectTransform;
                return transform.localPosition.y + PreferredHeight * (1 - transform.pivot.y);
            }
        }

        public float BottomPosition
        {
            get
            {
                var transform = RectTransform;
                return transform.localPosition.y - PreferredHeight * transform.pivot.y;
            }
        }

        public VirtualizingListItem(int index, object item, GameObject view)
        {
            Index = index;
            Item = item;
            View = view;
        }
    }
}
