using System.Collections.Generic;
using System.ComponentModel;
using EvriTra.Wpf.Extensions.Collections;

namespace EvriTra.Wpf.Extensions.ObservableCollections
{
    /// <summary>
    /// Observable collection reporting its items' property changes, whose items can be moved one
    /// place up or down.
    /// </summary>
    public class ObservableCollectionWithItemChangeEvent<T> : TrulyObservableCollection<T> where T : INotifyPropertyChanged
    {
        public ObservableCollectionWithItemChangeEvent()
        {
        }

        public ObservableCollectionWithItemChangeEvent(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>
        /// Moves the item one place towards the start; the first item stays.
        /// </summary>
        public void MoveUp(T item)
        {
            int index = IndexOf(item);
            if (index > 0)
            {
                Move(index, index - 1);
            }
        }

        /// <summary>
        /// Moves the item one place towards the end; the last item stays.
        /// </summary>
        public void MoveDown(T item)
        {
            int index = IndexOf(item);
            if (index >= 0 && index < Count - 1)
            {
                Move(index, index + 1);
            }
        }
    }
}
