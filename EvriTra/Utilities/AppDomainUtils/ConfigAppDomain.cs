using System;
using Ac.Products;

namespace EvriTra.Utilities.AppDomainUtils
{
    /// <summary>
    /// Settings an add-in keeps for the whole application domain it runs in: language, product and
    /// sub-product (the application-data folder) and help address.
    /// </summary>
    public static class ConfigAppDomain
    {
        private const string LanguageKey = "EvriTra.Language";
        private const string ProductKey = "EvriTra.Product";
        private const string SubProductKey = "EvriTra.SubProduct";
        private const string HelpAdressKey = "EvriTra.HelpAdress";
        private const string ComponentNameKey = "EvriTra.ComponentName";

        public static void InitAppDomain(string language, string product, string subProduct, string helpUrl)
        {
            AppDomain.CurrentDomain.SetData(LanguageKey, language);
            AppDomain.CurrentDomain.SetData(ProductKey, product);
            AppDomain.CurrentDomain.SetData(SubProductKey, subProduct);
            AppDomain.CurrentDomain.SetData(HelpAdressKey, helpUrl);
        }

        /// <summary>
        /// InitAppDomain that also names the component shown as the title of the add-in's messages.
        /// </summary>
        public static void InitAppDomain(string language, string product, string subProduct, string helpUrl, string componentDisplayName)
        {
            InitAppDomain(language, product, subProduct, helpUrl);
            SetComponentName(componentDisplayName);
        }

        public static void SetComponentName(string componentName)
        {
            AppDomain.CurrentDomain.SetData(ComponentNameKey, componentName);
        }

        /// <summary>
        /// The component name set for the domain; empty when none is set.
        /// </summary>
        public static string GetComponentDisplayName()
        {
            return AppDomain.CurrentDomain.GetData(ComponentNameKey) as string ?? string.Empty;
        }

        /// <summary>
        /// The language set for the domain, else the given default.
        /// </summary>
        public static string GetDesiredLanguage(string defaultLanguage)
        {
            var language = AppDomain.CurrentDomain.GetData(LanguageKey) as string;
            return string.IsNullOrWhiteSpace(language) ? defaultLanguage : language;
        }

        /// <summary>
        /// The help address set for the domain; null when none is set or there is no component.
        /// </summary>
        public static string GetHelpAdress(Component component)
        {
            if (component == null)
            {
                return null;
            }
            return AppDomain.CurrentDomain.GetData(HelpAdressKey) as string;
        }

        /// <summary>
        /// Opens the help address set for the domain, when one is set.
        /// </summary>
        public static void ShowHelp()
        {
            var helpAdress = AppDomain.CurrentDomain.GetData(HelpAdressKey) as string;
            if (!string.IsNullOrWhiteSpace(helpAdress))
            {
                Ac.Gui.Controls.HttpLinkLauncher.OpenLink(helpAdress);
            }
        }

        internal static string Product
        {
            get { return AppDomain.CurrentDomain.GetData(ProductKey) as string; }
        }

        internal static string SubProduct
        {
            get { return AppDomain.CurrentDomain.GetData(SubProductKey) as string; }
        }
    }
}
