using System.Globalization;

namespace EvriTra.Utilities
{
    public static class RegionUtils
    {
        /// <summary>
        /// The two-letter language of the user interface culture, e.g. "nl".
        /// </summary>
        public static string GetCurrentCultureInfoTwoLettersForLanguageSet()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }
    }
}
