using System.Collections.Generic;
using System.Linq;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory
{
    /// <summary>
    /// Builds the searcher of the types of found families. A search that reads no type values
    /// (e.g. by family name) keeps every type; otherwise a type is kept when its family, with
    /// this type alone, meets the search.
    /// </summary>
    public class FamilyTypeModelSearcherFactory : IFactory<ISearcher<oType>, SearchModel>
    {
        public ISearcher<oType> Construct(SearchModel searchModel)
        {
            var valuesGetterFactory = searchModel?.FamilyValueGetterFactory;
            if (valuesGetterFactory == null
                || (valuesGetterFactory.TypeValueGetterFactory == null && valuesGetterFactory.InnerSearch?.FamilyValueGetterFactory?.TypeValueGetterFactory == null))
            {
                return new EmptySearcher<oType>();
            }
            return new FamilyTypeModelSearcher(searchModel);
        }

        private class FamilyTypeModelSearcher : ISearcher<oType>
        {
            private readonly SearchModel _searchModel;

            public FamilyTypeModelSearcher(SearchModel searchModel)
            {
                _searchModel = searchModel;
            }

            public IEnumerable<oType> Search(IEnumerable<oType> items)
            {
                return items.Where(t =>
                {
                    var familyWithType = (oFamily)(t.Family?.CloneByObject() ?? new oFamily());
                    familyWithType.Types = new List<oType> { t };
                    return SearchModelMatcher.Belongs(familyWithType, _searchModel);
                }).ToList();
            }
        }
    }
}
