using System.Collections.Generic;
using EvriTra.Common.Model;

namespace EvriTra.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// Lets the user pick one of a list of items; null when nothing is picked.
    /// </summary>
    public interface ISimpleListSelectionProvider<T>
    {
        List<DisplayModel<T>> AvailableItems { get; set; }

        T Provide();
    }
}
