/*
 * A read-only, observable window over a source sequence: it skips SkipCount items and then yields
 * up to TakeCount of them, in source order. Setting Source, SkipCount or TakeCount, or a change
 * event from a source that implements INotifyCollectionChanged, raises one Reset event. The window
 * is never cached, so Count, the indexers, Contains and CopyTo each re-run Skip and Take over the
 * live source. The mutating and index-search members throw NotImplementedException, while
 * CopyTo(T[]) copies the current window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace WelneLio
{
    public class ObservableRangeCollection<T>
        : IEnumerable<T>, INotifyCollectionChanged, IList, IList<T>
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add { _collectionChanged += value; }
            remove { _collectionChanged -= value; }
        }

        /// <summary>
        /// Unhooks the old source before replacing it and raises Reset before hooking the new one,
        /// so a handler that reads the view during that Reset already sees the new source.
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

        int _skipCount = 0;
        int _takeCount = 0;

        /// <summary>
        /// With 10 items, SkipCount 8 and TakeCount 5, this yields items 8 and 9. A skip past the
        /// end, or a take of zero or less, yields nothing.
        /// </summary>
        private IEnumerable<T> RangeCollection
            => Source == null
                ? Enumerable.Empty<T>()
                : Source.Skip(SkipCount).Take(TakeCount);
        public int SkipCount
        {
            get { return _skipCount; }
            set
            {
                _skipCount = value;
                OnCollectionChanged();
            }
        }

        public int TakeCount
        {
            get { return _takeCount; }
            set
            {
                _takeCount = value;
                OnCollectionChanged();
            }
        }

        public ObservableRangeCollection()
        {
        }

        /// <summary>
        /// Takes the whole source by counting it once, up front. A null source throws
        /// ArgumentNullException from Count, and a source that later grows is still cut at the
        /// length counted here.
        /// </summary>
        public ObservableRangeCollection(IEnumerable<T> source)
            : this(source, 0, source.Count())
        {
        }

        public ObservableRangeCollection(IEnumerable<T> source, int skipCount, int takeCount)
        {
            Initialize(source, skipCount, takeCount);
        }

        /// <summary>
        /// Sets the fields directly, so only the Source setter raises a Reset during construction.
        /// </summary>
        private void Initialize(IEnumerable<T> source, int skipCount, int takeCount)
        {
            _skipCount = skipCount;
            _takeCount = takeCount;
            Source = source;
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged();
        }

        private void OnCollectionChanged()
        {
            if (_collectionChanged != null)
            {
                var arg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                _collectionChanged(this, arg);
            }
        }

        public IEnumerator<T> GetEnumerator() => RangeCollection.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();


        /// <summary>
        /// Clipped to the source: in the 10-item example above this is 2.
        /// </summary>
        public int Count => RangeCollection.Count();
        bool IList.IsReadOnly => true;
        bool ICollection<T>.IsReadOnly => true;
        bool IList.IsFixedSize => false;
        object ICollection.SyncRoot => throw new NotImplementedException();
        bool ICollection.IsSynchronized => false;
        T IList<T>.this[int index]
        {
            // An out-of-range index returns default(T) rather than throwing.
            get => RangeCollection.ElementAtOrDefault(index); set => throw new NotImplementedException();
        }
        
        public object this[int index]
        {
            get => RangeCollection.ElementAtOrDefault(index); set => throw new NotImplementedException();
        }

        

        int IList.Add(object value)
        {
            throw new NotImplementedException();
        }

        bool IList.Contains(object value) => this.Any(x => object.Equals(x, value));
        public void Clear()
        {
            throw new NotImplementedException();
        }

        int IList.IndexOf(object value)
        {
            throw new NotImplementedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotImplementedException();
        }

        void IList.Remove(object value)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        void ICollection.CopyTo(Array array, int index)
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

        /// <summary>
        /// Copies the window into a new list and then copies that list, so the array must have room
        /// for Count items starting at arrayIndex, as List&lt;T&gt;.CopyTo requires.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            RangeCollection.ToList().CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            throw new NotImplementedException();
        }

    }
}
