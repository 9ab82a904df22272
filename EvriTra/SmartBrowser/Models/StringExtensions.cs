/*
 * Adds a Contains overload that takes a StringComparison, built on IndexOf.
 */
using System;

namespace EvriTra.SmartBrowser.Models
{
    public static class StringExtensions
    {
        /// <summary>
        /// string.Contains(string, StringComparison), which .NET Framework 4.8 lacks.
        /// </summary>
        public static bool Contains(this string text, string value, StringComparison comparisonType)
        {
            // A null text fails at IndexOf instead.
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            // IndexOf gives -1 when value is absent and 0 for an empty value, so "" matches any
            // text.
            return text.IndexOf(value, comparisonType) >= 0;
        }
    }
}
