using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Constants;
using System.Net.Http;

namespace EvriTra.SmartBrowser.Common.Cloud.Clients
{
    /// <summary>
    /// The signed-in user's own data in the cloud library service.
    /// </summary>
    public class UserClient
    {
        private static UserClient _instance;

        public static UserClient GetInstance()
        {
            return _instance ??= new UserClient();
        }

        /// <summary>
        /// The buckets the user marked as favourite.
        /// </summary>
        public ApiResponse<List<Bucket>> GetFavorites()
        {
            return ApiClient.GetInstance().Send<List<Bucket>>(HttpMethod.Get, GlobalConstants.SBApiUrl + "/user/favorites");
        }
    }
}
