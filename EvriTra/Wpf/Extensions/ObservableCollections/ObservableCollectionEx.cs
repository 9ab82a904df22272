using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace EvriTra.Wpf.Extensions.ObservableCollections
{
    /// <summary>
    /// An observable collection that can be built from a sequence.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> items)
            : base(items)
        {
        }
    }
}
