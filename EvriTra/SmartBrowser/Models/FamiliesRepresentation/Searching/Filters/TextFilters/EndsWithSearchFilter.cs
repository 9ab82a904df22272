/*
 * Matches items whose text ends with the criteria, ignoring case.
 */
using EvriTra.Common.Filtering.Interfaces;
using System;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters
{
    public class EndsWithSearchFilter : ISearchFilter<object>
    {
        public string Name { get; set; }
        public string Guid { get; set; }

        public bool Belongs(object item, object criteria)
        {
            if (item == null)
            {
                return false;
            }

            // Compares the item's ToString text; a null item never matches. The criteria must be a
            // string.
            return item.ToString().EndsWith((string)criteria, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
