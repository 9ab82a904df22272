/*
 * Matches items whose numeric value is strictly below the criteria.
 */
using EvriTra.Common.Filtering.Interfaces;
using System;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.NumericFilters
{
    public class LessThanSearchFilter : ISearchFilter<object>
    {
        public string Name { get; set; }
        public string Guid { get; set; }

        public bool Belongs(object item, object criteria)
        {
            // Both values must be boxed doubles; an item equal to the criteria does not match.
            return (double)item < (double)criteria;
        }
    }
}
