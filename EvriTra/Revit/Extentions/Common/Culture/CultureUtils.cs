using Autodesk.Revit.UI;
using System.Globalization;

namespace EvriTra.Revit.Extentions.Common.Culture
{
    public static class CultureUtils
    {
        /// <summary>
        /// The two-letter code of the host's user interface language; the default when there is no
        /// host or its language is not known.
        /// </summary>
        public static string GetDesiredUiLanguageCode(UIControlledApplication application, string defaultLanguageCode)
        {
            if (application == null)
                return defaultLanguageCode;
            string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return string.IsNullOrEmpty(code) || code == "iv" ? defaultLanguageCode : code;
        }
    }
}
