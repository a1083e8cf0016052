/*
 * Binds views to data, either by creating one fresh view per item for a list or by setting the
 * data context on a single binding target.
 */
using System.Collections.Generic;
using GeneratedCommon;
using System;

namespace WelneLio.UI.Controls
{
    public static class ViewBindingExtensions
    {
        public static void CreateListView<TItem, TView>(
            this List<TView> views,
            IEnumerable<TItem> items,
            Func<TView> create)
            where TView : IBindingTarget
        {
            views.Clear();

            foreach (var item in items)
            {
                // create runs once per item, in order, so views[i] is bound to the i-th item.
                var view = create().WithDataContext(item);

                views.Add(view);
            }
        }

        public static TView WithDataContext<TView>(this TView view, object item)
            where TView : IBindingTarget
        {
            // A null view is returned as it is.
            if (view != null)
            {
                view.DataContext = item;
            }
            return view;
        }
    }
}
