/*
 * Chooses a searcher for filter-tree nodes from the search text the user typed.
 */
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching
{
    public class FilterTreeSearcherFactory<T> : IFactory<ISearcher<FilterTree<T>>, string>
    {
        public ISearcher<FilterTree<T>> Construct(string helper)
        {
            // Null, empty or whitespace-only text gives a searcher that lets every node through.
            // Any other text builds a contains match that uses the text as its search term.
            if (!string.IsNullOrWhiteSpace(helper))
            {
                return new FilterTreeSearcher<T>(new ContainsSearchFilter(), helper);
            }
            else
            {
                return new EmptySearcher<FilterTree<T>>();
            }
        }
    }
}
