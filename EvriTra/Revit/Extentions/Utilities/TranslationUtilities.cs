namespace EvriTra.Revit.Extentions.Utilities
{
    public static class TranslationUtilities
    {
        /// <summary>
        /// The localized text of a key, or the default when the strings have none.
        /// </summary>
        public static string GetText(string key, string defaultValue)
        {
            return Ac.Mui.Localization.GetString(typeof(TranslationUtilities).Assembly, key, defaultValue);
        }
    }
}
