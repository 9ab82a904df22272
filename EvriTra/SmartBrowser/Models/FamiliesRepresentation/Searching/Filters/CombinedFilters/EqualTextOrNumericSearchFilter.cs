/*
 * Picks numeric or text comparison for each call, based on the runtime types of the item and the
 * criteria.
 */
using EvriTra.Common.Filtering.Interfaces;
using System;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.CombinedFilters
{
    public class EqualTextOrNumericSearchFilter : ISearchFilter<object>
    {
        private ISearchFilter<object> _textFilter;
        private ISearchFilter<object> _numericFilter;

        public string Name { get; set; }
        public string Guid { get; set; }

        public EqualTextOrNumericSearchFilter(ISearchFilter<object> textFilter, ISearchFilter<object> numericFilter)
        {
            _textFilter = textFilter;
            _numericFilter = numericFilter;
        }

        public bool Belongs(object item, object criteria)
        {
            // Both values must be boxed doubles. For example, item 3.0 with criteria 3.0 goes to
            // the numeric filter, while item 3.0 with criteria "3", or a boxed int, goes to the
            // text filter.
            if (item is double && criteria is double)
            {
                return _numericFilter.Belongs(item, criteria);
            }
            else
            {
                return _textFilter.Belongs(item, criteria);
            }
        }
    }
}
