namespace EvriTra.Utilities.AppDomainUtils
{
    /// <summary>
    /// The add-in's settings for this session: language, settings folder (product and
    /// sub-product), help address and the component name shown as the title of its messages.
    /// </summary>
    public static class ConfigAppDomain
    {
        private static string _componentName = string.Empty;

        public static string Language { get; private set; } = "en";
        public static string HelpAdress { get; private set; } = string.Empty;

        public static void InitAppDomain(string language, string product, string subProduct, string helpAdress = null, string componentDisplayName = null)
        {
            Language = language;
            ApplicationData.Product = product;
            ApplicationData.SubProduct = subProduct;
            HelpAdress = helpAdress ?? string.Empty;
            if (componentDisplayName != null)
            {
                _componentName = componentDisplayName;
            }
        }

        public static void SetComponentName(string componentName)
        {
            _componentName = componentName ?? string.Empty;
        }

        public static string GetComponentDisplayName()
        {
            return _componentName;
        }

        /// <summary>
        /// The language set for the session, else the given default.
        /// </summary>
        public static string GetDesiredLanguage(string defaultLanguage)
        {
            return string.IsNullOrWhiteSpace(Language) ? defaultLanguage : Language;
        }

        /// <summary>
        /// The help address set for the session; null when there is no component.
        /// </summary>
        public static string GetHelpAdress(Ac.Products.Component component)
        {
            return component == null ? null : HelpAdress;
        }
    }
}
