/*
 * Wraps another search filter and negates its answer, so an item belongs exactly when the inner
 * filter says it does not.
 */
using EvriTra.Common.Filtering.Interfaces;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters
{
    public class InverseSearchFilter : ISearchFilter<object>
    {
        private ISearchFilter<object> _innerSearchFilter;

        public string Name { get; set; }
        public string Guid { get; set; }

        public InverseSearchFilter(ISearchFilter<object> innerSearchFilter)
        {
            _innerSearchFilter = innerSearchFilter;
        }

        public bool Belongs(object item, object lookFor)
        {
            // Negates every result, so an item the inner filter rejects because it is null counts
            // as a match here.
            return !_innerSearchFilter.Belongs(item, lookFor);
        }
    }
}
