/*
 * After each update, reorders the item views' siblings to match the order of ItemsSource, moving
 * only the views that are out of place.
 */
namespace WelneLio.UI.Controls
{
    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Orderの上から並べるリスト
    /// for世界のアイテム
    /// </summary>
    public class SortedSelector : Selector
    {
        protected override void OnItemsUpdated()
        {
            base.OnItemsUpdated();
            // Fewer than two items need no ordering.
            if (ItemsSource.Count < 2) return;
            GameObject[] gos = GetSortedGameObjects().ToArray();

            // The last item becomes the last sibling, and the walk goes backwards from there. A
            // view stays put if its index is at least i and not past the next item's position;
            // otherwise it goes just before that item. For example, siblings C, A, B with source
            // order A, B, C: C moves to the end, then B and A stay, giving A, B, C.
            int lastIndex = gos.Length - 1;
            gos[lastIndex].transform.SetAsLastSibling();
            int currentIndex = gos[lastIndex].transform.GetSiblingIndex();

            for (int i = gos.Length - 2; i >= 0; i--)
            {
                Transform tr = gos[i].transform;
                int cur = tr.GetSiblingIndex();
                if (cur < i || currentIndex < cur)
                {
                    currentIndex--;
                    tr.SetSiblingIndex(currentIndex);
                }
                else
                {
                    currentIndex = tr.GetSiblingIndex();
                }
            }
        }

        IEnumerable<GameObject> GetSortedGameObjects()
        {
            foreach (var item in ItemsSource) yield return ViewHolder.GetViewByViewModel(item);
        }
    }
}
