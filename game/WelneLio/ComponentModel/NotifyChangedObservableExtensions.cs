using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reactive.Linq;

namespace WelneLio.ComponentModel
{
    /// <summary>
    /// Change notifications as observables: each subscription adds a handler, and disposing it
    /// removes the handler.
    /// </summary>
    public static class NotifyChangedObservableExtensions
    {
        public static IObservable<PropertyChangedEventArgs> PropertyChangedAsObservable(this INotifyPropertyChanged source) =>
            Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                h => source.PropertyChanged += h, h => source.PropertyChanged -= h).Select(x => x.EventArgs);

        public static IObservable<NotifyCollectionChangedEventArgs> CollectionChangedAsObservable(this INotifyCollectionChanged source) =>
            Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                h => source.CollectionChanged += h, h => source.CollectionChanged -= h).Select(x => x.EventArgs);
    }
}
