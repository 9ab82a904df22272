/*
 * Matches when the item and the criteria have the same text, ignoring case.
 */
using EvriTra.Common.Filtering.Interfaces;
using System;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters
{
    public class EqualTextSearchFilter : ISearchFilter<object>
    {
        public string Name { get; set; }
        public string Guid { get; set; }

        public bool Belongs(object item, object criteria)
        {
            if (criteria == null)
            {
                return false;
            }

            // Compares the text forms of both values, so item 5.0 with criteria "5" matches. A
            // null item gives null text, which never equals.
            return criteria.ToString().Equals(item?.ToString(), StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
