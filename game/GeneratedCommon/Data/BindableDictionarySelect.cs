/*
 * Contracts for a keyed, read-only dictionary whose values are property-change sources. It reports
 * adds, removals and bulk-update brackets through an ItemChanged event carrying a ChangeType.
 * Values accept an IPropertyChangedProxy through SetProxy, and the proxy receives the sender with
 * its PropertyChangedEventArgs. Two delegates describe selecting a value from a notifying source
 * and filtering change events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

#nullable enable

namespace GeneratedCommon.Data
{
    public delegate TValue BindableObservableSelector<TValue>(INotifyPropertyChanged source, object sender);
    public delegate bool BindableObservablePredicate(object sender, PropertyChangedEventArgs args);

    public enum ChangeType
    {
        Add,
        Remove,
        StartBulkUpdate,
        EndBulkUpdate
    }

    public interface IBindableDictionary<TKey, TValue> : INotifyPropertyChanged, INotifyCollectionAddRemove<TValue>, IDisposable where TValue : IPropertyChangedSource
    {
        TValue this[TKey key] { get; }
        IEnumerable<TKey> Keys { get; }
        bool TryGetValue(TKey key, out TValue value);
    }

    public interface INotifyCollectionAddRemove<TValue>
    {
        event Action<ChangeType, TValue>? ItemChanged;
        IEnumerable<TValue> Values { get; }
    }

    public interface IPropertyChangedSource
    {
        void SetProxy(IPropertyChangedProxy proxy);
    }

    public interface IPropertyChangedProxy
    {
        void OnPropertyChanged(object sender, PropertyChangedEventArgs args);
    }
}
