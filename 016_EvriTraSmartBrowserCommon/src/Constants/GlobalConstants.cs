namespace EvriTra.SmartBrowser.Common.Constants
{
    public class GlobalConstants
    {
        public GlobalConstants() { }

        /// <summary>
        /// These are mutable static fields, read from the user settings (by default
        /// https://api.lm.example and https://api.accounts.example). BucketConstants copies
        /// SBApiUrl once, when it initializes.
        /// </summary>
        public static string SBApiUrl = Properties.Settings.Default.Ac_SmartBrowser_Common_Cloud_ApiUrl;
        public static string AuthApiUrl = Properties.Settings.Default.Ac_SmartBrowser_Common_Cloud_AuthApiUrl;
    }
}
