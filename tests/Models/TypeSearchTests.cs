/*
 * Tests family and type searching built from named search models. Each model pairs a value getter
 * with a filter and a criteria text. The family searcher returns a family when any of its searches
 * matches, keeping the input order. The type searcher then narrows that family's types. A getter
 * can carry an inner search that compares the found parameter's value.
 */
using System.Collections.Generic;
using System.Linq;
using EvriTra.SmartBrowser.Models.ExtensionMethods;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Repositories;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Models
{
    public class TypeSearchTests
    {
        /// <summary>
        /// Builds a family whose types each hold one Width parameter, with the given text as its
        /// value. AssignFamilyForTypes runs after Types is filled, so every type is covered.
        /// </summary>
        private static oFamily Family(string name, params (string type, string width)[] types)
        {
            var family = new oFamily
            {
                FamilyName = name,
                Types = types.Select(t => new oType { Name = t.type, Parameters = new List<ParameterData> { new ParameterData("Width", t.width, false, false) } }).ToList()
            };
            family.AssignFamilyForTypes();
            return family;
        }

        /// <summary>
        /// Door Single has widths 800 and 1000, and Window has 600; the thresholds in the tests
        /// fall between these.
        /// </summary>
        private readonly List<oFamily> _families = new List<oFamily>
        {
            Family("Door Single", ("Narrow", "800"), ("Wide", "1000")),
            Family("Window", ("Standard", "600")),
        };

        /// <summary>
        /// Getter and filter are looked up by display name; First throws if the repositories have
        /// no item of that name.
        /// </summary>
        private static SearchModel Search(string getter, string filter, string criteria)
        {
            var model = new SearchModel
            {
                FamilyValueGetterFactory = new FamilyValueGetterModelRepository().Get().First(g => g.Name == getter),
                SearchFilterFactory = new SearchModelRepository().Get().First(f => f.Name == filter),
                SearchCriteria = criteria
            };
            return model;
        }

        [Fact]
        public void ParameterNameSearch_WithInnerValueSearch_FindsFamiliesAndTypesWithThatValue()
        {
            // The outer search matches a parameter named "width" ignoring case; the inner search
            // then requires its value to be greater than 900.
            var search = Search("Parameter Name", "Equals", "width");
            search.FamilyValueGetterFactory.InnerSearch.SearchFilterFactory = new SearchModelRepository().Get().First(f => f.Name == "Is greater than");
            search.FamilyValueGetterFactory.InnerSearch.SearchCriteria = "900";

            // Only Door Single matches, through Wide (1000 > 900); Window's 600 fails.
            var found = new FamilyModelSearcherFactory().Construct(new List<SearchModel> { search }).Search(_families);
            Assert.Equal(new[] { "Door Single" }, found.Select(f => f.FamilyName));
            // The same search on Door Single's types keeps Wide and drops Narrow (800 ≤ 900).
            var types = new FamilyTypeModelSearcherFactory().Construct(search).Search(found.Single().Types);
            Assert.Equal(new[] { "Wide" }, types.Select(t => t.Name));

            // A number comparison with a search text that is no number finds nothing.
            search.FamilyValueGetterFactory.InnerSearch.SearchCriteria = "wide";
            Assert.Empty(new FamilyModelSearcherFactory().Construct(new List<SearchModel> { search }).Search(_families));
        }

        [Fact]
        public void SeveralSearches_FindWhatAnyFinds_AndANameSearchKeepsEveryType()
        {
            // Window matches the first search by name and Door Single matches the second through
            // its Narrow type.
            var searches = new List<SearchModel> { Search("Family Name", "Begins with", "win"), Search("Family Type", "Contains", "narr") };

            var found = new FamilyModelSearcherFactory().Construct(searches).Search(_families);
            // Both families are returned, in library order rather than search order.
            Assert.Equal(new[] { "Door Single", "Window" }, found.Select(f => f.FamilyName));
            // A family-name search does not filter types, so both of Door Single's types stay.
            Assert.Equal(2, new FamilyTypeModelSearcherFactory().Construct(Search("Family Name", "Contains", "door")).Search(_families[0].Types).Count());
            // Contains with an empty text matches everything, so its inverse matches nothing.
            Assert.Empty(new FamilyModelSearcherFactory().Construct(new List<SearchModel> { Search("Family Name", "Does not contain", "") }).Search(_families));
        }
    }
}
