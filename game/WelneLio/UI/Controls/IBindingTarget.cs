/*
 * A bindable object with a settable data context and a change stream.
 */
using System;

namespace WelneLio.UI.Controls
{
    public interface IBindingTarget : IBindingMarker
    {
        object DataContext { get; set; }

        IObservable<object> DataContextChanged { get; }
    }
}
