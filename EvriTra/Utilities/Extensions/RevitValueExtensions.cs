using System;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;

namespace EvriTra.Utilities.Extensions
{
    public static class RevitValueExtensions
    {
        /// <summary>
        /// Equal within the host's tolerance for lengths (1e-9).
        /// </summary>
        public static bool IsDoublesEqual(this double value, double other)
        {
            return Math.Abs(value - other) < 1e-9;
        }

        /// <summary>
        /// The text without characters other than letters, digits, spaces, '_' and '-'.
        /// </summary>
        public static string RemoveSpecialCharacters(this string text)
        {
            return text == null ? null : Regex.Replace(text, @"[^\p{L}\p{Nd} _\-]", string.Empty);
        }
    }
}
