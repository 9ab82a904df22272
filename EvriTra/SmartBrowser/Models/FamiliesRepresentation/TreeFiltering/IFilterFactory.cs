using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering
{
    /// <summary>
    /// Gives the tree filters (groups) an item belongs to at one level of the grouping tree.
    /// </summary>
    public interface IFilterFactory<T>
    {
        List<ITreeFilter<T>> Construct(T item);
    }
}
