/*
 * Models a workspace with its users and answers permission checks for it through the workspace
 * client, defaulting to the API client's current user.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Interfaces;
using System.Net;

namespace EvriTra.SmartBrowser.Common.Cloud.Models
{
    public class Workspace : IACLModel
    {
        private WorkspaceClient _client = WorkspaceClient.GetInstance();

        public string _id { get;set; }
        public List<BucketUser> users {get;set;} = new List<BucketUser>();
        public string name { get;set; }

        public List<string> GetPermissions(User user)
        {
            var apiResponse = _client.GetPermissions(this,user);
            // Anything but an OK status yields an empty list, so both Can overloads then return
            // false.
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
        
        #region IACLModel Interface
            /// <summary>
            /// Each check requests the permission list again rather than reusing an earlier result.
            /// </summary>
            public bool Can(string permission)
        {
           return GetPermissions().Contains(permission);
        }
        
        public bool Can(string permission, User user)
        {
            return GetPermissions(user).Contains(permission);
        }


        #endregion
    }
}
