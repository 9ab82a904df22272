/*
 * Matches when the item equals the criteria as a number.
 */
using EvriTra.Common.Filtering.Interfaces;
using System;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.NumericFilters
{
    class EqualNumericSearchFilter : ISearchFilter<object>
    {
        public string Name { get; set; }
        public string Guid { get; set; }

        public bool Belongs(object item, object criteria)
        {
            // Both values must be boxed doubles; unboxing a boxed int throws InvalidCastException.
            return (double)item == (double)criteria;
        }
    }
}
