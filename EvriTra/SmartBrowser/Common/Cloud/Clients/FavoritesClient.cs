using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Constants;
using System.Net.Http;

namespace EvriTra.SmartBrowser.Common.Cloud.Clients
{
    /// <summary>
    /// Marks and unmarks buckets as the signed-in user's favourites; each call answers with the ids
    /// of all favourite buckets.
    /// </summary>
    public class FavoritesClient
    {
        private static string Url => GlobalConstants.SBApiUrl + "/favorites";

        public ApiResponse<List<string>> Get()
        {
            return ApiClient.GetInstance().Send<List<string>>(HttpMethod.Get, Url);
        }

        public ApiResponse<List<string>> Add(string bucketId)
        {
            return ApiClient.GetInstance().Send<List<string>>(HttpMethod.Post, Url + "/" + Uri.EscapeDataString(bucketId ?? ""));
        }

        public ApiResponse<List<string>> Remove(string bucketId)
        {
            return ApiClient.GetInstance().Send<List<string>>(HttpMethod.Delete, Url + "/" + Uri.EscapeDataString(bucketId ?? ""));
        }
    }
}
