/*
 * Filters a family list by one condition and, when a second text is given, narrows the result by a
 * second one. GetValues picks the family's values for the search type, Compare tests each value
 * against the condition, and a family matches when any of its values passes. The greater and less
 * conditions go through CompareOrdered, which compares the leading numbers of both sides and falls
 * back to text order when either side has none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.Search
{
    /// <summary>
    /// Finds the families that meet a search request. Texts compare without regard to case;
    /// the greater and less conditions compare numbers when both sides are numbers.
    /// </summary>
    public class SearchManager
    {
        private readonly List<oFamily> _families;
        private readonly SearchRequestManager _request;

        public SearchManager(List<oFamily> families, SearchRequestManager request)
        {
            // A null list acts as empty, so Search then returns null.
            _families = families ?? new List<oFamily>();
            _request = request;
        }

        /// <summary>
        /// The families meeting the request, in their order; null when none does.
        /// </summary>
        public List<oFamily> Search()
        {
            // Null entries are skipped.
            var found = _families.Where(f => f != null && Matches(f, _request.SearchType, _request.SearchCondition, _request.SearchText)).ToList();
            if (!string.IsNullOrEmpty(_request.SearchTextAnd))
            {
                // The second search type falls back to the first when unset; the second condition
                // has no such fallback.
                found = found.Where(f => Matches(f, _request.SearchTypeAnd ?? _request.SearchType, _request.SearchConditionAnd, _request.SearchTextAnd)).ToList();
            }
            // An empty result is returned as null.
            return found.Count > 0 ? found : null;
        }

        private static bool Matches(oFamily family, string searchType, string condition, string text)
        {
            // Any one value is enough: with parameter names "Width" and "Height", "does not
            // contain Width" matches through "Height". A family with no values never matches.
            return GetValues(family, searchType).Any(value => Compare(value, condition, text));
        }

        /// <summary>
        /// The values of the family the search type names.
        /// </summary>
        private static IEnumerable<string> GetValues(oFamily family, string searchType)
        {
            // Parameters of every type are joined with the family parameters; null lists count as
            // empty.
            var types = family.Types ?? new List<oType>();
            var parameters = types.Where(t => t.Parameters != null).SelectMany(t => t.Parameters)
                .Concat(family.FamilyParameters ?? new List<ParameterData>());
            if (searchType == SBGlobalConstants.FamilyType)
            {
                return types.Select(t => t.Name);
            }
            if (searchType == SBGlobalConstants.ParameterName)
            {
                return parameters.Select(p => p.ParameterName);
            }
            if (searchType == SBGlobalConstants.ParameterValue)
            {
                return parameters.Select(p => p.ParameterValue);
            }
            if (searchType == SBGlobalConstants.VersionValue)
            {
                return new[] { family.Version };
            }
            // Any other search type, null included, searches the family name.
            return new[] { family.FamilyName };
        }

        internal static bool Compare(string value, string condition, string text)
        {
            // Null sides compare as empty text, so an empty search text is contained in every
            // value.
            value = value ?? string.Empty;
            text = text ?? string.Empty;
            if (condition == SBGlobalConstants.doesNotContain)
                return value.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0;
            if (condition == SBGlobalConstants.equals)
                return string.Equals(value, text, StringComparison.OrdinalIgnoreCase);
            if (condition == SBGlobalConstants.doesNotEqual)
                return !string.Equals(value, text, StringComparison.OrdinalIgnoreCase);
            if (condition == SBGlobalConstants.beginsWith)
                return value.StartsWith(text, StringComparison.OrdinalIgnoreCase);
            if (condition == SBGlobalConstants.doesNotBeginWith)
                return !value.StartsWith(text, StringComparison.OrdinalIgnoreCase);
            if (condition == SBGlobalConstants.endsWith)
                return value.EndsWith(text, StringComparison.OrdinalIgnoreCase);
            if (condition == SBGlobalConstants.doesNotEndWith)
                return !value.EndsWith(text, StringComparison.OrdinalIgnoreCase);
            if (condition == SBGlobalConstants.isGreaterThan)
                return CompareOrdered(value, text) > 0;
            if (condition == SBGlobalConstants.isGreaterThanOrEqualsTo)
                return CompareOrdered(value, text) >= 0;
            if (condition == SBGlobalConstants.isLessThan)
                return CompareOrdered(value, text) < 0;
            if (condition == SBGlobalConstants.isLessThanOrEqualsTo)
                return CompareOrdered(value, text) <= 0;
            // An unknown or unset condition means "contains".
            return value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static int CompareOrdered(string value, string text)
        {
            // Both sides must yield a number: "900 mm" against "1000" compares 900 with 1000 and
            // is less, whereas text order would put "900 mm" after "1000".
            if (double.TryParse(LeadingNumber(value), NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
                && double.TryParse(LeadingNumber(text), NumberStyles.Float, CultureInfo.InvariantCulture, out var other))
            {
                return number.CompareTo(other);
            }
            // Text order decides when either side has no leading number, e.g. "abc" against "5".
            return string.Compare(value, text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The number a value starts with, e.g. "900" of "900 mm"; commas read as decimal points.
        /// </summary>
        private static string LeadingNumber(string value)
        {
            // "1,5 m" becomes "1.5 m" and gives "1.5"; a minus is taken only as the first
            // character, so "-" alone or "1.2.3" fail to parse and fall back to text order.
            var trimmed = value.Trim().Replace(',', '.');
            int length = 0;
            while (length < trimmed.Length && (char.IsDigit(trimmed[length]) || trimmed[length] == '.' || (length == 0 && trimmed[length] == '-')))
            {
                length++;
            }
            return trimmed.Substring(0, length);
        }
    }
}
