using System.Collections.Generic;
using System.Linq;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory
{
    /// <summary>
    /// Builds the searcher of families for a list of search models: a family is found when it
    /// meets any of them.
    /// </summary>
    public class FamilyModelSearcherFactory : IFactory<ISearcher<oFamily>, List<SearchModel>>
    {
        public ISearcher<oFamily> Construct(List<SearchModel> searchModels)
        {
            return new FamilyModelSearcher(searchModels ?? new List<SearchModel>());
        }

        private class FamilyModelSearcher : ISearcher<oFamily>
        {
            private readonly List<SearchModel> _searchModels;

            public FamilyModelSearcher(List<SearchModel> searchModels)
            {
                _searchModels = searchModels;
            }

            public IEnumerable<oFamily> Search(IEnumerable<oFamily> items)
            {
                return items.Where(f => _searchModels.Any(m => SearchModelMatcher.Belongs(f, m))).ToList();
            }
        }
    }
}
