using EvriTra.SmartBrowser.Common.Cloud.Interfaces;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Constants;
using System.IO;
using System.Net.Http;

namespace EvriTra.SmartBrowser.Common.Cloud.Clients.BucketClients
{
    /// <summary>
    /// Buckets (cloud libraries) of the cloud library service: their data, library XML, cover,
    /// files and permissions.
    /// </summary>
    public class BucketClient : IBucketClient, IACLClient
    {
        private static BucketClient _instance;

        public static BucketClient GetInstance()
        {
            return _instance ??= new BucketClient();
        }

        private static string Url(string route = "") => GlobalConstants.SBApiUrl + "/buckets" + route;

        private static string Url(string bucketId, string route) => Url("/" + Uri.EscapeDataString(bucketId) + route);

        private static ApiClient Api => ApiClient.GetInstance();

        public ApiResponse<List<Bucket>> Fetch(string query, bool noAuth = false)
        {
            return Api.Send<List<Bucket>>(HttpMethod.Get, Url("?" + query), noAuth: noAuth);
        }

        public ApiResponse<List<Bucket>> Fetch(object query, bool noAuth = false)
        {
            return Fetch(ApiUtils.ObjectToQuery(query).ToString(), noAuth);
        }

        public ApiResponse<Bucket> Get(string bucketId)
        {
            return Api.Send<Bucket>(HttpMethod.Get, Url(bucketId, ""));
        }

        public ApiResponse<Bucket> Create(Bucket bucket)
        {
            return Api.Send<Bucket>(HttpMethod.Post, Url(), bucket);
        }

        public ApiResponse<Bucket> Update(Bucket bucket)
        {
            return Api.Send<Bucket>(HttpMethod.Put, Url(bucket._id, ""), bucket);
        }

        public ApiResponse<Bucket> Delete(string bucketId)
        {
            return Api.Send<Bucket>(HttpMethod.Delete, Url(bucketId, ""));
        }

        public ApiResponse<string> Upload(string bucketId, StreamContent content)
        {
            return Api.Send<string>(HttpMethod.Post, Url(bucketId, "/xml"), content);
        }

        public ApiResponse<string> GetXml(string bucketId)
        {
            return Api.Send<string>(HttpMethod.Get, Url(bucketId, "/xml"));
        }

        /// <summary>
        /// The XML of a bucket given by id or by the address of its XML; null when it cannot be had.
        /// </summary>
        public string GetXmlAsString(string bucketId)
        {
            var response = Uri.IsWellFormedUriString(bucketId, UriKind.Absolute)
                ? Api.Send<string>(HttpMethod.Get, bucketId)
                : GetXml(bucketId);
            return response.data;
        }

        /// <summary>
        /// Sends the image file given as the bucket's cover.
        /// </summary>
        public void SetCover(string bucketId, string image)
        {
            if (!File.Exists(image)) return;
            Api.Send<string>(HttpMethod.Put, Url(bucketId, "/cover"), new ByteArrayContent(File.ReadAllBytes(image)));
        }

        /// <summary>
        /// Saves the bucket's files as a zip in the output folder and returns its path; throws when
        /// the service refuses.
        /// </summary>
        public string Download(string bucketId, string outputPath)
        {
            using (var response = Api.SendRequest(HttpMethod.Get, Url(bucketId, "/download")))
            {
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}");
                }

                Directory.CreateDirectory(outputPath);
                var zipPath = Path.Combine(outputPath, bucketId + ".zip");
                File.WriteAllBytes(zipPath, response.Content.ReadAsByteArrayAsync().Result);
                return zipPath;
            }
        }

        public ApiResponse<List<string>> GetPermissions(IACLModel target, User user)
        {
            return Api.Send<List<string>>(HttpMethod.Get, Url(target._id, "/permissions?user=" + Uri.EscapeDataString(user?._id ?? "")));
        }

        /// <summary>
        /// The signed-in user's permissions on the bucket.
        /// </summary>
        public ApiResponse<List<string>> GetPermissions(string bucketId)
        {
            return Api.Send<List<string>>(HttpMethod.Get, Url(bucketId, "/permissions"));
        }
    }
}
