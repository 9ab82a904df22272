namespace EvriTra.SmartBrowser.Common.Constants
{
    public class GlobalConstants
    {
        public GlobalConstants() { }

        /// <summary>
        /// These are mutable static fields. BucketConstants copies SBApiUrl once, when it
        /// initializes.
        /// </summary>
        public static string SBApiUrl = "https://api.lm.example";
        public static string AuthApiUrl = "https://api.accounts.example";
    }
}
