/*
 * A read-only, observable view of the first TakeCount items of a source sequence, enumerated in
 * reverse: with TakeCount 3 over a, b, c, d it yields c, b, a. Changing Source or TakeCount, or a
 * change event from a source that implements INotifyCollectionChanged, recounts SourceLength and
 * raises a single Reset event; no finer-grained event is raised. Nothing is cached, so Count, the
 * indexers and enumeration re-run the query against the live source on each use. The mutating
 * IList members throw NotImplementedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace WelneLio
{
    public class ObservableExpansionRangeCollection<T>
        : IEnumerable<T>, INotifyCollectionChanged, IList, IList<T>
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _collectionChanged += value; }
            remove { _collectionChanged -= value; }
        }

        /// <summary>
        /// Unhooks the old source first, so a replaced source no longer raises events here. It then
        /// raises Reset for the new source before subscribing to it. Assigning the same instance
        /// again still raises Reset.
        /// </summary>
        public IEnumerable<T> Source
        {
            get { return _source; }
            set
            {
                if(_source != null)
                {
                    if (_source is INotifyCollectionChanged inc)
                    {
                        inc.CollectionChanged -= Source_CollectionChanged;
                    }
                }
                _source = value;
                OnCollectionChanged();
                if(_source != null)
                {
                    if (_source is INotifyCollectionChanged inc)
                    {
                        inc.CollectionChanged += Source_CollectionChanged;
                    }
                }
            }
        }

        NotifyCollectionChangedEventHandler _collectionChanged;
        IEnumerable<T> _source;

        /// <summary>
        /// Starts at 0, so a view built without a count stays empty until TakeCount is raised.
        /// </summary>
        int _takeCount = 0;

        /// <summary>
        /// Holds the length of the whole source, not of the window, and is refreshed only inside
        /// OnCollectionChanged. Count() walks the whole sequence when the source is not a
        /// collection.
        /// </summary>
        public int SourceLength { get; private set; }

        /// <summary>
        /// Take with a count of zero or less yields nothing, and a count past the end stops at the
        /// source's last item.
        /// </summary>
        private IEnumerable<T> RangeCollection => Source?.Take(TakeCount) ?? Enumerable.Empty<T>();
        public int TakeCount
        {
            get { return _takeCount; }
            set
            {
                _takeCount = value;
                OnCollectionChanged();
            }
        }

        public ObservableExpansionRangeCollection()
        {
        }

        public ObservableExpansionRangeCollection(IEnumerable<T> source)
            : this(source, 0)
        {
        }

        public ObservableExpansionRangeCollection(IEnumerable<T> source, int takeCount)
        {
            Initialize(source, takeCount);
        }

        /// <summary>
        /// Sets the field directly rather than through TakeCount, so construction raises only the
        /// one Reset that the Source setter raises.
        /// </summary>
        private void Initialize(IEnumerable<T> source, int takeCount)
        {
            _takeCount = takeCount;
            Source = source;
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged();
        }

        private void OnCollectionChanged()
        {
            SourceLength = Source?.Count() ?? 0;

            if (_collectionChanged != null)
            {
                var arg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                _collectionChanged(this, arg);
            }
        }

        public IEnumerator<T> GetEnumerator() => RangeCollection.Reverse().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();


        public bool IsReadOnly => true;

        public bool IsFixedSize => false;


        /// <summary>
        /// Gives the smaller of TakeCount and the source length, floored at 0, and is recomputed on
        /// every read.
        /// </summary>
        public int Count => Source?.Take(TakeCount).Count()?? 0;

        public object SyncRoot => throw new NotImplementedException();

        public bool IsSynchronized => false;

        T IList<T>.this[int index]
        {
            // An out-of-range index gives default(T) instead of throwing. Indexing follows the
            // reversed enumeration order.
            get => RangeCollection.Reverse().ElementAtOrDefault(index); set => throw new NotImplementedException();
        }
        
        public object this[int index]
        {
            get => RangeCollection.Reverse().ElementAtOrDefault(index); set => throw new NotImplementedException();
        }

        

        public int Add(object value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Matches only items inside the window, because it enumerates this view and not the
        /// source.
        /// </summary>
        public bool Contains(object value) => this.Any(x => object.Equals(x, value));
        public void Clear()
        {
            throw new NotImplementedException();
        }

        public int IndexOf(object value)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, object value)
        {
            throw new NotImplementedException();
        }

        public void Remove(object value)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }

        public int IndexOf(T item)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, T item)
        {
            throw new NotImplementedException();
        }

        public void Add(T item)
        {
            throw new NotImplementedException();
        }

        public bool Contains(T item) => this.Any(x => object.Equals(x, item));

        public void CopyTo(T[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public bool Remove(T item)
        {
            throw new NotImplementedException();
        }

    }
}
