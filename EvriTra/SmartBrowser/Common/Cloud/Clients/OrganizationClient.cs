/*
 * Reads the signed-in user's organizations and, for one organization, the permissions or features
 * a user has there. Every request goes through the signed-in ApiClient, so it carries the bearer
 * token, and GetInstance lazily creates one shared instance.
 */
using EvriTra.SmartBrowser.Common.Cloud.Interfaces;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Constants;
using System.Net.Http;

namespace EvriTra.SmartBrowser.Common.Cloud.Clients
{
    /// <summary>
    /// Organizations of the signed-in user, their permissions and the features they may use.
    /// </summary>
    public class OrganizationClient : IACLClient
    {
        private static OrganizationClient _instance;

        public static OrganizationClient GetInstance()
        {
            return _instance ??= new OrganizationClient();
        }

        private static string Url => GlobalConstants.SBApiUrl + "/organizations";

        /// <summary>
        /// When the service refuses, the response has success false and no data, and ApiClient
        /// writes the refusal to its log if one is set.
        /// </summary>
        public ApiResponse<List<Organization>> Fetch()
        {
            return ApiClient.GetInstance().Send<List<Organization>>(HttpMethod.Get, Url);
        }

        public ApiResponse<List<string>> GetPermissions(IACLModel target, User user)
        {
            return GetList(target, "permissions", user);
        }

        public ApiResponse<List<string>> GetFeatures(IACLModel target, User user)
        {
            return GetList(target, "features", user);
        }

        /// <summary>
        /// Builds {SBApiUrl}/organizations/{id}/{route}?user={id}, escaping both ids. For example,
        /// target "o1", route "features" and a null user give .../organizations/o1/features?user=
        /// with an empty user. A null target or target id throws before any request is sent.
        /// </summary>
        private static ApiResponse<List<string>> GetList(IACLModel target, string route, User user)
        {
            return ApiClient.GetInstance().Send<List<string>>(HttpMethod.Get,
                $"{Url}/{Uri.EscapeDataString(target._id)}/{route}?user={Uri.EscapeDataString(user?._id ?? "")}");
        }
    }
}
