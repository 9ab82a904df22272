/*
 * Builds a pruned copy of a grouping tree for a text criterion and leaves the given nodes
 * unchanged. Search walks the tree depth first and makes a new node for each node it visits,
 * linked to its copied parent. Once a node matches, Copy clones its whole subtree without further
 * tests. The copy and the original share the same Filter objects.
 */
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching
{
    /// <summary>
    /// Searches the grouping tree by node text. A node whose text matches is kept with all that
    /// is below it; a node that does not match is kept only for the matching nodes below it,
    /// and only with those branches.
    /// </summary>
    public class FilterTreeSearcher<T> : ISearcher<FilterTree<T>>
    {
        private readonly ISearchFilter<object> _searchFilter;
        private readonly string _criteria;

        public FilterTreeSearcher(ISearchFilter<object> searchFilter, string criteria)
        {
            _searchFilter = searchFilter;
            _criteria = criteria;
        }

        public IEnumerable<FilterTree<T>> Search(IEnumerable<FilterTree<T>> items)
        {
            // Top-level copies get a null parent, so GetFromRoot on a result node stops at them.
            return Search(items, null);
        }

        private List<FilterTree<T>> Search(IEnumerable<FilterTree<T>> items, FilterTree<T> parent)
        {
            var result = new List<FilterTree<T>>();
            foreach (var item in items)
            {
                var copy = new FilterTree<T>(item.Filter, parent);
                // A null Filter passes null text to Belongs, and the search filter decides whether
                // that matches.
                if (_searchFilter.Belongs(item.Filter?.TextValue, _criteria))
                {
                    copy.InnerFilters.AddRange(Copy(item.InnerFilters, copy));
                    result.Add(copy);
                }
                else
                {
                    // Children are searched under the unattached copy, which is kept only if at
                    // least one child survives, so a leaf that does not match is dropped.
                    var matchingInnerFilters = Search(item.InnerFilters, copy);
                    if (matchingInnerFilters.Count > 0)
                    {
                        copy.InnerFilters.AddRange(matchingInnerFilters);
                        result.Add(copy);
                    }
                }
            }
            return result;
        }

        private static List<FilterTree<T>> Copy(IEnumerable<FilterTree<T>> items, FilterTree<T> parent)
        {
            var result = new List<FilterTree<T>>();
            foreach (var item in items)
            {
                var copy = new FilterTree<T>(item.Filter, parent);
                copy.InnerFilters.AddRange(Copy(item.InnerFilters, copy));
                result.Add(copy);
            }
            return result;
        }
    }
}
