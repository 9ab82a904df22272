/*
 * Builds the tree filter for a family from the value of one chosen parameter on the family's first
 * type. The parameter is fixed when the factory is created, and each call reads that parameter's
 * value from the given family.
 */
using EvriTra.ElementExtentions;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Filters;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;
using EvriTra.Utilities;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Factories
{
    public class FamilyTypeParameterFilterFactory : IFilterFactory<oFamily>
    {
        private IFactory<ISearcher<ParameterData>, TypesSearching.SearchModel> _typeSearcherFactory;
        private ParameterData _parameterData;

        public FamilyTypeParameterFilterFactory(DocumentContainer docH,ParameterData parameterData)
        {
            _parameterData = parameterData;
        }

        /// <summary>
        /// Always returns exactly one StringFilter. It holds the first type's parameter value as
        /// text, or null when the family is null, has no parameters on its first type, or the
        /// lookup fails.
        /// </summary>
        public List<ITreeFilter<oFamily>> Construct(oFamily item)
        {
            string paramValue = null;
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(item?.Types[0]?.Parameters))
                {
                    paramValue = _parameterData[item.Types[0]]?.ToString();
                }
            }
            catch { }

            return new List<ITreeFilter<oFamily>>()
            {
                new StringFilter<oFamily>(paramValue)
            };
        }
    }
}
