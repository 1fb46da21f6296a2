/*
 * Adds in-place sorting to an observable collection: the backing list is sorted directly, then one
 * Reset notification tells bound views to reload everything.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace DRALAREN.Tools.Collections
{
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public SortableObservableCollection()
        {
        }

        public void Sort(IComparer<T> comparer)
        {
            this.Sort(0, this.Count, comparer);    
        }

        public void Sort(int index, int count, IComparer<T> comparer)
        {
            (Items as List<T>).Sort(index, count, comparer);
            // Reset is required because sorting the inner list raises no per-item change events,
            // so listeners would otherwise keep the old order.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
