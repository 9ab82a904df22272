/*
 * Builds a tree filter for a family from its version text.
 */
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Filters;
using System;
using System.Collections.Generic;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Factories
{
    public class VersionFilterFactory : IFilterFactory<oFamily>
    {
        private static readonly Func<oFamily, string> _valueProvider = (f) => f.Version;
        private static readonly Func<int, string> _nameProvider = (v) => v.ToString();

        public List<ITreeFilter<oFamily>> Construct(oFamily item)
        {
            // Always returns one filter built from Version as it stands, even when it is null. A
            // null item throws on member access.
            return new List<ITreeFilter<oFamily>>
            {
                new StringFilter<oFamily>(item.Version)
            };
        }
    }
}
