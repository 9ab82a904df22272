/*
 * Two extension overloads that forward to CommonFunctions.CollectFilesByPattern. The single-folder
 * one wraps its folder in a one-element array, so both get the same skipping and de-duplication.
 */
using System.Collections.Generic;

namespace EvriTra.Revit.SmartBrowser.CommonFunctions
{
    /// <summary>
    /// CommonFunctions.CollectFilesByPattern called on the folders themselves.
    /// </summary>
    public static class CollectFilesExtensions
    {
        public static List<string> CollectFilesByPattern(this IEnumerable<string> folders, string pattern)
        {
            return CommonFunctions.CollectFilesByPattern(folders, pattern);
        }

        public static List<string> CollectFilesByPattern(this string folder, string pattern)
        {
            return CommonFunctions.CollectFilesByPattern(new[] { folder }, pattern);
        }
    }
}
