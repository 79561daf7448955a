using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace ZaldaRo.Lipika.Models
{
    public class RangeEnabledObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Adds straight to the inner list, so no per-item events fire. One Reset follows, and
        /// bindings reload the whole list. CheckReentrancy throws if this is called from inside a
        /// CollectionChanged handler.
        /// </summary>
        public void InsertRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (var item in items)
                this.Items.Add(item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
