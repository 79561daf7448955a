using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZaldaRo.Lipika.Models
{
    public class RangeEnabledObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Adds straight to the inner list, so no per-item events fire. Count, the indexer and one
        /// Reset follow, and bindings reload the whole list. CheckReentrancy throws if this is
        /// called from inside a CollectionChanged handler.
        /// </summary>
        public void InsertRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (var item in items)
                this.Items.Add(item);
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
