// Stand-in for the maker's Ac.Mui.Utils: puts the thread's culture back to the one the process
// started with, whatever an add-in set meanwhile, and sets a decimal point for numbers.
using System.Globalization;

namespace Ac.Mui.Utils
{
    public static class Culture
    {
        private static readonly CultureInfo OriginalCulture = CultureInfo.CurrentCulture;
        private static readonly CultureInfo OriginalUICulture = CultureInfo.CurrentUICulture;

        public static void ResetCurrentCultureToOriginal()
        {
            Thread.CurrentThread.CurrentCulture = OriginalCulture;
            Thread.CurrentThread.CurrentUICulture = OriginalUICulture;
        }

        /// <summary>Keeps the thread's culture but writes and reads numbers with a decimal point.</summary>
        public static void SetEnglishDecimalNumberFormat()
        {
            var culture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            culture.NumberFormat.NumberDecimalSeparator = ".";
            culture.NumberFormat.NumberGroupSeparator = ",";
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
