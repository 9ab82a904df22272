/*
 * Builds, on each call, ten comparisons for the advanced search, each with a localized name, a
 * filter type and a factory of filters. The negated entries wrap the matching positive filter in
 * InverseSearchFilter. SearchModelMatcher.Meets reads the type: entries with the Complex bit get
 * the value and search text as text, and the rest get them as numbers parsed by DoubleValueParser.
 */
using System.Collections.Generic;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.Repository.Data.Factory.Implemantations;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.CombinedFilters;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.NumericFilters;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters;
using EvriTra.SmartBrowser.Mui;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Repositories
{
    /// <summary>
    /// The comparisons the advanced search offers.
    /// </summary>
    public class SearchModelRepository : IGetRepositoryWithMaybe<SearchFilterFactory>
    {
        public List<SearchFilterFactory> Get()
        {
            // The negated text comparisons are typed Complex alone, while "Does not equal" has
            // NotEqual. All of these, and every positive text entry, carry the Complex bit, so
            // Meets hands them text. Only the greater-than and less-than entries lack it, so for
            // them a value or search text that is not a number never matches.
            return new List<SearchFilterFactory>
            {
                Construct("comboBoxItemSearchContains", "Contains", SearchFilterFactory.FilterType.Contains, () => new ContainsSearchFilter()),
                Construct("comboBoxItemSearchDoesNotContain", "Does not contain", SearchFilterFactory.FilterType.Complex, () => new InverseSearchFilter(new ContainsSearchFilter())),
                Construct("comboBoxItemSearchBeginsWith", "Begins with", SearchFilterFactory.FilterType.BeginsWith, () => new BeginsWithSearchFilter()),
                Construct("comboBoxItemSearchDoesNotBeginWith", "Does not begin with", SearchFilterFactory.FilterType.Complex, () => new InverseSearchFilter(new BeginsWithSearchFilter())),
                Construct("comboBoxItemSearchEndsWith", "Ends with", SearchFilterFactory.FilterType.EndsWith, () => new EndsWithSearchFilter()),
                Construct("comboBoxItemSearchDoesNotEndWith", "Does not end with", SearchFilterFactory.FilterType.Complex, () => new InverseSearchFilter(new EndsWithSearchFilter())),
                Construct("comboBoxItemSearchEquals", "Equals", SearchFilterFactory.FilterType.Equal, () => new EqualTextOrNumericSearchFilter(new EqualTextSearchFilter(), new EqualNumericSearchFilter())),
                Construct("comboBoxItemSearchDoesNotEqual", "Does not equal", SearchFilterFactory.FilterType.NotEqual, () => new InverseSearchFilter(new EqualTextOrNumericSearchFilter(new EqualTextSearchFilter(), new EqualNumericSearchFilter()))),
                Construct("comboBoxItemSearchIsGreaterThan", "Is greater than", SearchFilterFactory.FilterType.GreaterThan, () => new GreaterThanSearchFilter()),
                Construct("comboBoxItemSearchIsLessThan", "Is less than", SearchFilterFactory.FilterType.LessThan, () => new LessThanSearchFilter()),
            };
        }

        /// <summary>
        /// The factory ignores its argument, which is the search text that Meets passes, and calls
        /// construct, so each Meets call gets a fresh filter. The search text reaches the filter
        /// only through Belongs.
        /// </summary>
        private static SearchFilterFactory Construct(string key, string defaultName, SearchFilterFactory.FilterType type, System.Func<ISearchFilter<object>> construct)
        {
            return new SearchFilterFactory
            {
                Name = SmartBrowserMui.GetString(key, defaultName),
                Factory = new QuickFactory<ISearchFilter<object>, object>(o => construct()),
                Type = type
            };
        }
    }
}
