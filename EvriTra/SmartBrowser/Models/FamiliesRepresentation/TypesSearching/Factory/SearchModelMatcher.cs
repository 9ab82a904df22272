using System.Collections.Generic;
using System.Linq;
using EvriTra.Common.ValueConverter;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching.Factory
{
    /// <summary>
    /// Whether a family meets a search model: some value the model's getter reads from it meets
    /// the search text by the model's filter, and, when the model has an inner search, that
    /// value's own values (e.g. the values of a found parameter) meet the inner search.
    /// </summary>
    internal static class SearchModelMatcher
    {
        internal static bool Belongs(oFamily family, SearchModel model)
        {
            var valuesGetter = model?.FamilyValueGetterFactory?.FamilyValueGetterFactory?.Construct(model.SearchCriteria);
            if (valuesGetter == null || model.SearchFilterFactory?.Factory == null)
                return false;
            var innerSearch = model.FamilyValueGetterFactory.InnerSearch;
            foreach (var value in valuesGetter.Construct(family))
            {
                if (!Meets(model.SearchFilterFactory, value, model.SearchCriteria))
                    continue;
                if (innerSearch == null || BelongsInner(family, innerSearch, value))
                    return true;
            }
            return false;
        }

        private static bool BelongsInner(oFamily family, SearchModel innerSearch, object outerValue)
        {
            var innerValuesGetter = innerSearch.FamilyValueGetterFactory?.FamilyValueGetterFactory?.Construct(outerValue);
            if (innerValuesGetter == null || innerSearch.SearchFilterFactory?.Factory == null)
                return false;
            return innerValuesGetter.Construct(family).Any(v => Meets(innerSearch.SearchFilterFactory, v, innerSearch.SearchCriteria));
        }

        /// <summary>
        /// Text filters get the value's text and the search text; the number filters get both
        /// as numbers, and a value or search text that is no number meets none of them.
        /// </summary>
        internal static bool Meets(SearchFilterFactory searchFilterFactory, object value, string criteria)
        {
            var filter = searchFilterFactory.Factory.Construct(criteria);
            if (searchFilterFactory.Type.HasFlag(SearchFilterFactory.FilterType.Complex))
            {
                return filter.Belongs(value?.ToString() ?? "", criteria ?? "");
            }
            return DoubleValueParser.TryGetDouble(value, out double number) && DoubleValueParser.TryGetDouble(criteria, out double criteriaNumber)
                && filter.Belongs(number, criteriaNumber);
        }
    }
}
