/*
 * Query keys for bucket searches, and the buckets endpoint address formed by appending /buckets/
 * to the API base URL.
 */
namespace EvriTra.SmartBrowser.Common.Constants
{
    public class BucketConstants
    {
        public BucketConstants()
        {
        }

        public static string Name = "name";
        public static string Workspace = "workspace";
        public static string FullBucketsAdress = GlobalConstants.SBApiUrl + "/buckets/";
    }
}
