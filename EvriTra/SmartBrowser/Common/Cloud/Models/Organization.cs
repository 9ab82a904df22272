/*
 * Models an organization and answers permission and feature checks for a user by asking the
 * organization client. When no user is given, it uses the API client's current user. Permissions
 * and features are separate lists fetched by separate calls.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Interfaces;
using System.Net;

namespace EvriTra.SmartBrowser.Common.Cloud.Models
{
    public class Organization : IACLModel
    {
        private OrganizationClient _client = OrganizationClient.GetInstance();

        public string _id { get; set; }
        public string name { get; set; }

        public List<string> GetPermissions(User user)
        {
            var apiResponse = _client.GetPermissions(this,user);
            // A non-OK or absent status gives an empty list, so Can returns false rather than
            // failing.
            if (apiResponse.statusCode != HttpStatusCode.OK)
            {
                return new List<string>();
            }

            return apiResponse.data;
        }
        
        public List<string> GetPermissions()
        {
            return GetPermissions(ApiClient.GetInstance().CurrentUser);
        }

        public List<string> GetFeatures(User user)
        {
            var apiResponse = _client.GetFeatures(this,user);
            // Same fallback as for permissions: anything but an OK status returns no features.
            if (apiResponse.statusCode != HttpStatusCode.OK)
            {
                return new List<string>();
            }

            return apiResponse.data;
        }
        
        public List<string> GetFeatures()
        {
            return GetFeatures(ApiClient.GetInstance().CurrentUser);
        }
        
        
        
        
        public bool Can(string permission)
        {
            return GetPermissions().Contains(permission);
        }

        public bool Can(string permission, User user)
        {
            return GetPermissions(user).Contains(permission);
        }

        /// <summary>
        /// Tests membership in the feature list, which is fetched again on each call.
        /// </summary>
        public bool CanUseFeature(string permission)
        {
            return GetFeatures().Contains(permission);
        }

        public bool CanUseFeature(string permission, User user)
        {
            return GetFeatures(user).Contains(permission);
        }
    }
}
