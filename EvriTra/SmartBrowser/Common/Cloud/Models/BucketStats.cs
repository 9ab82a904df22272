namespace EvriTra.SmartBrowser.Common.Cloud.Models
{
    public class BucketStats
    {
        public int objectCount;
        /// <summary>
        /// Stored as a 32-bit int, so the largest value it can hold is 2,147,483,647.
        /// </summary>
        public int spaceUsed;
    }
}
