/*
 * Keeps the IOrderableObject components below this object in sibling order by their Order value.
 * Reset collects and fully sorts them. Each LateUpdate then repairs the cached array with an
 * insertion sort that moves only items whose Order changed. Clear drops the cache and stops this
 * per-frame work.
 */
namespace WelneLio.UI.Controls
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class OrdererBehaviour : MonoBehaviour
    {
        [SerializeField]
        public bool IsResetOnStart = false;

        private void Start()
        {
            if (IsResetOnStart)
                Reset();
        }
        
        public void Reset()
        {
            // Unity's == makes this true for a destroyed component, in which case Reset does
            // nothing.
            if (this == null) return;
            _items = Init();
        }

        public void Clear()
        {
            _items = null;
        }

        private IOrderableObject[] Init()
        {
            // Only active children are collected, and children added later are not picked up until
            // the next Reset.
            var items = GetComponentsInChildren<IOrderableObject>();
            Array.Sort(items, _comparer);
            for (int i = 0; i < items.Length; i++)
            {
                var c = (Component)items[i];
                c.transform.SetSiblingIndex(i);
            }
            return items;
        }

        struct OrderableComparer: IComparer<IOrderableObject>
        {
            public int Compare(IOrderableObject x, IOrderableObject y) => x.Order.CompareTo(y.Order);
        }
        static readonly IComparer<IOrderableObject> _comparer = new OrderableComparer();

        private void UpdateInternal(IOrderableObject[] items)
        {
            var count = items.Length;
            // Nearly sorted input costs one comparison per item. E.g. orders 1,3,2: item 2 shifts
            // past 3, stops at 1, and gets sibling index 1.
            for (int i = 1; i < count; i++)
            {
                var target = items[i];
                int j;
                for (j = i; j > 0; --j)
                {
                    var j_1 = items[j - 1];
                    // Using >= keeps items with equal orders in their current place.
                    if (target.Order >= j_1.Order)
                    {
                        break;
                    }
                    items[j] = j_1;
                }
                if (j < i)
                {
                    items[j] = target;
                    ((Component)target).transform.SetSiblingIndex(j);
                }
            }
        }

        private IOrderableObject[] _items = null;
        private void LateUpdate()
        {
            if (_items == null)
                return;
            UpdateInternal(_items);
        }
    }
}
