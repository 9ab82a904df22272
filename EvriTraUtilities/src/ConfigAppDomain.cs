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
    }
}
