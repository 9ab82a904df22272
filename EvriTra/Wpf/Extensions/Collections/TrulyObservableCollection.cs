/*
 * Keeps a PropertyChanged subscription on each item while it is in the collection and forwards
 * every item notification through ItemPropertyChanged. Subscriptions are added and removed in
 * three places: at construction, in OnCollectionChanged as items enter and leave, and in
 * ClearItems.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace EvriTra.Wpf.Extensions.Collections
{
    /// <summary>
    /// ObservableCollection that also reports property changes of its items (ItemPropertyChanged,
    /// with the item as sender).
    /// </summary>
    public class TrulyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler ItemPropertyChanged;

        public TrulyObservableCollection()
        {
        }

        public TrulyObservableCollection(IEnumerable<T> items) : base(items)
        {
            // The base constructor copies the items without raising CollectionChanged, so they are
            // subscribed here.
            foreach (var item in Items)
            {
                item.PropertyChanged += OnItemPropertyChanged;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // A Move lists the same item as both old and new, so that item ends up subscribed
                // once.
                foreach (T item in e.OldItems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    item.PropertyChanged += OnItemPropertyChanged;
                }
            }
            base.OnCollectionChanged(e);
        }

        protected override void ClearItems()
        {
            // Clear raises a Reset that has no OldItems, so the items are unsubscribed here before
            // the base empties the list.
            foreach (var item in Items)
            {
                item.PropertyChanged -= OnItemPropertyChanged;
            }
            base.ClearItems();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }
    }
}
