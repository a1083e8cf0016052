/*
 * Selection by nullable index or item, settable and observable for changes.
 */
using System;

namespace WelneLio.UI
{
    public interface ISelectableCollection
    {
        int? SelectedIndex { get; set; }
        object SelectedItem { get; set; }

        IObservable<int?> SelectionChanged { get; }
    }
}
