// Stand-in for the maker's Ac.Mui.Utils: puts the thread's culture back to the one the process
// started with, whatever an add-in set meanwhile.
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
    }
}
