/*
 * Builds a tree filter for a family from its unit type.
 */
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Filters;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Factories
{
    public class UnitTypeFilterFactory : IFilterFactory<oFamily>
    {
        private static readonly Func<oFamily, string> _valueProvider = (f) => f.UnitType;

        public List<ITreeFilter<oFamily>> Construct(oFamily item)
        {
            // Always returns one filter, even when UnitType is null; a null item throws on member
            // access.
            return new List<ITreeFilter<oFamily>>()
            {
                new StringFilter<oFamily>(item.UnitType)
            };
        }
    }
}
