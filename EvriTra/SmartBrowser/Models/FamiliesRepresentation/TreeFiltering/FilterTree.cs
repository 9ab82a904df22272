using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering
{
    /// <summary>
    /// One node of the grouping tree as it is shown: its filter, its parent and its child nodes.
    /// </summary>
    public class FilterTree<T>
    {
        public FilterTree(ITreeFilter<T> filter, FilterTree<T> parent)
        {
            Filter = filter;
            Parent = parent;
        }

        public ITreeFilter<T> Filter { get; }

        public FilterTree<T> Parent { get; }

        public List<FilterTree<T>> InnerFilters { get; } = new List<FilterTree<T>>();

        /// <summary>
        /// The filters from the root down to this node, this node's last.
        /// </summary>
        public IEnumerable<ITreeFilter<T>> GetFromRoot()
        {
            var filters = new List<ITreeFilter<T>>();
            for (var node = this; node != null; node = node.Parent)
                filters.Insert(0, node.Filter);
            return filters;
        }
    }
}
