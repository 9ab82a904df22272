/*
 * Every call builds fresh comparer lists, and each comparer gets a fixed Guid and display name.
 * The private Text and Number helpers wrap a typed comparison in the object-to-object form that
 * CriteriaComparer takes. The yes/no comparers convert both sides with ToBool instead.
 */
using System;
using System.Collections.Generic;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.Common.ValueConverter;

namespace EvriTra.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// The criteria offered for text, number and yes/no values. Text compares ignoring case;
    /// numbers compare as doubles, and a value that is not a number meets no number criterion.
    /// </summary>
    public static class CriteriaProvider<TItem, TParam>
    {
        /// <summary>
        /// A null on either side becomes the empty string. So "Contains" or "Begins with" an empty
        /// criterion meets every item, and an item with no value "Equals" an empty criterion.
        /// </summary>
        public static List<ICriteriaComparer<TItem, TParam, object>> GetAllStringCriteriaComparers()
        {
            return new List<ICriteriaComparer<TItem, TParam, object>>
            {
                Text("3A1C0C52-8F31-4C0F-9E5B-2E0C1D6B6A01", "Equals", (v, c) => string.Equals(v, c, StringComparison.OrdinalIgnoreCase)),
                Text("3A1C0C52-8F31-4C0F-9E5B-2E0C1D6B6A02", "Does not equal", (v, c) => !string.Equals(v, c, StringComparison.OrdinalIgnoreCase)),
                Text("3A1C0C52-8F31-4C0F-9E5B-2E0C1D6B6A03", "Contains", (v, c) => v.IndexOf(c, StringComparison.OrdinalIgnoreCase) >= 0),
                Text("3A1C0C52-8F31-4C0F-9E5B-2E0C1D6B6A04", "Does not contain", (v, c) => v.IndexOf(c, StringComparison.OrdinalIgnoreCase) < 0),
                Text("3A1C0C52-8F31-4C0F-9E5B-2E0C1D6B6A05", "Begins with", (v, c) => v.StartsWith(c, StringComparison.OrdinalIgnoreCase)),
                Text("3A1C0C52-8F31-4C0F-9E5B-2E0C1D6B6A06", "Ends with", (v, c) => v.EndsWith(c, StringComparison.OrdinalIgnoreCase)),
            };
        }

        /// <summary>
        /// Equality allows an absolute gap below 1e-9, so 2.0 equals 2.0000000005 but differs from
        /// 2.000001. When either side fails to parse, even "Does not equal" is false.
        /// </summary>
        public static List<ICriteriaComparer<TItem, TParam, object>> GetAllDoubleCriteriaComparers()
        {
            return new List<ICriteriaComparer<TItem, TParam, object>>
            {
                Number("5B2D1D63-9042-4D10-8F6C-3F1D2E7C7B01", "Equals", (v, c) => Math.Abs(v - c) < 1e-9),
                Number("5B2D1D63-9042-4D10-8F6C-3F1D2E7C7B02", "Does not equal", (v, c) => Math.Abs(v - c) >= 1e-9),
                Number("5B2D1D63-9042-4D10-8F6C-3F1D2E7C7B03", "Is greater than", (v, c) => v > c),
                Number("5B2D1D63-9042-4D10-8F6C-3F1D2E7C7B04", "Is less than", (v, c) => v < c),
            };
        }

        public static List<ICriteriaComparer<TItem, TParam, object>> GetAllYesNoCriterias()
        {
            return new List<ICriteriaComparer<TItem, TParam, object>>
            {
                new CriteriaComparer<TItem, TParam>("6C3E2E74-A153-4E21-907D-4F2E3F8D8C01", "Equals", (v, c) => ToBool(v) == ToBool(c)),
                new CriteriaComparer<TItem, TParam>("6C3E2E74-A153-4E21-907D-4F2E3F8D8C02", "Does not equal", (v, c) => ToBool(v) != ToBool(c)),
            };
        }

        private static CriteriaComparer<TItem, TParam> Text(string guid, string name, Func<string, string, bool> compare)
        {
            // Non-text values reach the text criteria through ToString, so a double is compared as
            // its current-culture text.
            return new CriteriaComparer<TItem, TParam>(guid, name, (v, c) => compare(v?.ToString() ?? "", c?.ToString() ?? ""));
        }

        private static CriteriaComparer<TItem, TParam> Number(string guid, string name, Func<double, double, bool> compare)
        {
            return new CriteriaComparer<TItem, TParam>(guid, name,
                (v, c) => DoubleValueParser.TryGetDouble(v, out double value) && DoubleValueParser.TryGetDouble(c, out double criteria) && compare(value, criteria));
        }

        /// <summary>
        /// A bool passes through, and an int is true when it is nonzero. Any other value goes
        /// through its text: "True" or "false" in any case parse as such, and "1" counts as true.
        /// Anything else, such as null, "yes" or "2", is false.
        /// </summary>
        private static bool ToBool(object value)
        {
            switch (value)
            {
                case bool b: return b;
                case int i: return i != 0;
                default:
                    return bool.TryParse(value?.ToString(), out bool result) ? result : value?.ToString() == "1";
            }
        }
    }
}
