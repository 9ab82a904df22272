/*
 * Tests the text, numeric, inverse and combined search filters on plain values. Text filters
 * ignore case and never match a null item. An empty criteria matches for contains, begins-with and
 * ends-with, but not for equal. The combined equal filter uses its numeric filter only when both
 * values are doubles, and compares by exact text otherwise.
 */
using System;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.CombinedFilters;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.NumericFilters;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Filters.TextFilters;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Models
{
    public class SearchFilterTests
    {
        /// <summary>
        /// Each row gives a filter kind, an item, a criteria and the expected match; the
        /// empty-criteria rows mark where EqualText differs from the others.
        /// </summary>
        [Theory]
        [InlineData("Contains", "Single Door", "DOOR", true)]
        [InlineData("Contains", "Single Door", "window", false)]
        [InlineData("Contains", "Single Door", "", true)]
        [InlineData("BeginsWith", "Single Door", "single", true)]
        [InlineData("BeginsWith", "Single Door", "Door", false)]
        [InlineData("BeginsWith", "Single Door", "", true)]
        [InlineData("EndsWith", "Single Door", "door", true)]
        [InlineData("EndsWith", "Single Door", "Single", false)]
        [InlineData("EndsWith", "Single Door", "", true)]
        [InlineData("EqualText", "Single Door", "single door", true)]
        [InlineData("EqualText", "Single Door", "Single", false)]
        [InlineData("EqualText", "Single Door", "", false)]
        public void TextFilters_MatchIgnoringCase(string kind, string item, string criteria, bool expected)
        {
            // The cast on the third branch gives the nested conditional a common type, since the
            // branches are different filter classes.
            ISearchFilter<object> filter =
                kind == "Contains" ? new ContainsSearchFilter()
                : kind == "BeginsWith" ? new BeginsWithSearchFilter()
                : kind == "EndsWith" ? (ISearchFilter<object>)new EndsWithSearchFilter()
                : new EqualTextSearchFilter();

            Assert.Equal(expected, filter.Belongs(item, criteria));
            Assert.False(filter.Belongs(null, criteria));
            // The inverse filter must give the opposite of the wrapped filter for every row.
            Assert.Equal(!expected, new InverseSearchFilter(filter).Belongs(item, criteria));
        }

        [Fact]
        public void NumericFilters_CompareDoubles_AndCombinedEqualPicksNumbersOnlyForTwoDoubles()
        {
            Assert.True(new GreaterThanSearchFilter().Belongs(2.5, 2.0));
            // The comparison is strict: equal values do not pass.
            Assert.False(new GreaterThanSearchFilter().Belongs(2.0, 2.0));
            Assert.True(new LessThanSearchFilter().Belongs(1.0, 2.0));
            // NaN compares false, so it never passes less-than.
            Assert.False(new LessThanSearchFilter().Belongs(double.NaN, 2.0));

            // Passing GreaterThan as the numeric part shows that two doubles go to the numeric
            // filter: 3.0 vs 2.0 is true through greater-than, not through equality.
            var equal = new EqualTextOrNumericSearchFilter(new EqualTextSearchFilter(), new GreaterThanSearchFilter());
            Assert.True(equal.Belongs(3.0, 2.0));
            Assert.True(equal.Belongs("2.50", "2.50"));
            // Strings compare as text, so "2.5" and "2.50" differ even though they are the same
            // number.
            Assert.False(equal.Belongs("2.5", "2.50"));

            // Numeric filters cast the item to double, so a string item throws instead of
            // returning false.
            Assert.Throws<InvalidCastException>(() => new LessThanSearchFilter().Belongs("1", 2.0));
        }
    }
}
