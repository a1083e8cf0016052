using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace GeneratedCommon.Data
{
    /// <summary>
    /// ObservableCollection that removes all its items at once with one Remove notification.
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Unlike Clear, which raises Reset, observers get the removed items in OldItems; an empty
        /// collection raises nothing.
        /// </summary>
        public void RemoveAll()
        {
            CheckReentrancy();
            if (Count == 0) return;
            var oldItems = Items.ToList();
            Items.Clear();
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, oldItems, 0));
        }
    }
}
