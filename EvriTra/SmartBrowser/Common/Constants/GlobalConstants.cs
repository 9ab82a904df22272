namespace EvriTra.SmartBrowser.Common.Constants
{
    public class GlobalConstants
    {
        public GlobalConstants() { }

        /// <summary>
        /// These are mutable static fields, read from the application settings (by default
        /// https://api.lm.example and https://api.accounts.example) through an instance of their
        /// own, so saving the user settings through Settings.Default never writes them (Mono
        /// writes every setting read through the instance it saves). BucketConstants copies
        /// SBApiUrl once, when it initializes.
        /// </summary>
        public static string SBApiUrl = new Properties.Settings().Ac_SmartBrowser_Common_Cloud_ApiUrl;
        public static string AuthApiUrl = new Properties.Settings().Ac_SmartBrowser_Common_Cloud_AuthApiUrl;
    }
}
