/*
 * Models a bucket as the API returns it and answers permission checks for it. It asks the bucket
 * client for a user's permission list, then tests whether a name is in it. The parameterless
 * overloads use the API client's current user.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Clients.BucketClients;
using EvriTra.SmartBrowser.Common.Cloud.Interfaces;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using System.Net;

namespace EvriTra.SmartBrowser.Common.Cloud.Models
{
    public class Bucket : IACLModel
    {
        /// <summary>
        /// Obtained from BucketClient.GetInstance each time a Bucket is constructed.
        /// </summary>
        private BucketClient _client = BucketClient.GetInstance();

        public string _id { get; set; }
        public string company;
        public string notes;
        public string description;
        public string workspace;

        public List<BucketUser> users{get;set;} = new List<BucketUser>();
        public string createdAt;
        public string updatedAt;
        public string image;
        public BucketStats storage;
        public User founder;
        public bool isPublic;

        public string name { get; set; } 

        public List<string> GetPermissions(User user)
        {
            var apiResponse = _client.GetPermissions(this,user);
            // Any status other than OK, including a missing status, yields an empty list, so every
            // Can check then answers false.
            if (apiResponse.statusCode != HttpStatusCode.OK)
            {
                return new List<string>();
            }

            return apiResponse.data;
        }

        public List<string> GetPermissions()
        {
            return  GetPermissions(ApiClient.GetInstance().CurrentUser);

        }
        
        /// <summary>
        /// Fetches the permission list anew on each call; nothing is cached.
        /// </summary>
        public  bool Can(string permission)
        {
           return GetPermissions().Contains(permission);
        }
        
        public bool Can(string permission, User user)
        {
            return GetPermissions(user).Contains(permission);
        }
        

    }
}
