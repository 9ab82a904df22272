/*
 * Static helpers that query the shared bucket, organization and workspace clients and turn each
 * response into plain results. These are lists that stay empty on failure, a temporary file path,
 * or a parsed XML document. Bucket lookups build URL-encoded query strings from BucketConstants
 * keys and pass them to BucketClient.Fetch. Name validation is built on the name lookup, and
 * workspace listing walks every organization in turn. Methods that take a ref error collection
 * overwrite it first, so errors never accumulate across calls.
 */
using System.Xml.Linq;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.Mui;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using EvriTra.Utilities;
using Newtonsoft.Json;
using EvriTra.SmartBrowser.Common.Cloud.Clients.BucketClients;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Interfaces;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Cloud.Misc;

namespace EvriTra.SmartBrowser.Common.Cloud.Utilities
{
    public class BucketUtility
    {
        public enum DownloadResult
        {
            Succes = 0,
            Error = 1,
        }
        
      
        public static List<Bucket> GetBucketsByName(string bucketName, string workspaceId = null) 
        {
            var buckets = new List<Bucket>();
            var query =  HttpUtility.ParseQueryString(string.Empty);
            // Set rather than Add, so each key holds one value; for name lib and workspace w1 the
            // query text is name=lib&workspace=w1.
            query.Set(BucketConstants.Name, bucketName);
            if (workspaceId!=null)
            {
                query.Set(BucketConstants.Workspace, workspaceId);
            }

            var apiResponse = BucketClient.GetInstance().Fetch(query.ToString(), false);
            if (apiResponse.success)
            {
                buckets = apiResponse.data;
            }

            return buckets;
        }
        
        public static List<Bucket> GetBucketsByWorkspaceId(string workspaceId = null) 
        {
            var buckets = new List<Bucket>();
            var query =  HttpUtility.ParseQueryString(string.Empty);
            // Without a workspace id nothing is added, and Fetch receives an empty query string.
            if (workspaceId!=null)
            {
                query.Set(BucketConstants.Workspace, workspaceId);
            }

            var apiResponse = BucketClient.GetInstance().Fetch(query.ToString(), false);
            if (apiResponse.success)
            {
                buckets = apiResponse.data;
            }

            return buckets;
        }

        /// <summary>
        /// Returns at most one bucket: the one Get finds, or none when the call fails.
        /// </summary>
        public static List<Bucket> GetBucketsById(string bucketId)
        {
            var buckets = new List<Bucket>();

            var apiResponse = BucketClient.GetInstance().Get(bucketId);
            if (apiResponse.success)
            {
                buckets.Add(apiResponse.data);
            }
          
            return buckets;
        }

        /// <summary>
        /// Returns true only when a non-empty name matches no existing bucket, within the workspace
        /// if one is given. An empty name returns false with no error, and a taken name adds the
        /// localized already-exists message.
        /// </summary>
        public static bool ValidateBucketByName(string bucketName, string workspaceId, ref ICollection<string> validationErrors)
        {
            var isValid = false;
            validationErrors = new List<string>();

            // no validation errors to process if bucketName is null
            if (string.IsNullOrEmpty(bucketName))
                return isValid;

            if (GetBucketsByName(bucketName, workspaceId).Count > 0)
            {
                validationErrors.Add(SmartBrowserMui.GetString(
                    "labelLibraryAlreadyExists", // Stringtable key
                    ""));

            }
            else
            {
                isValid = true;
            }

            return isValid;
        }

        public static string DownloadBucketsById(string bucketId, string outputPath, ref ICollection<string> errors) 
        {
            // Errors stays null on success; on an exception the path stays empty and errors holds
            // the exception message.
            errors = null;
            string tempPath = string.Empty;
            try
            {
                tempPath = ApiClient.GetInstance()
                    .Buckets()
                    .Download(bucketId, outputPath);
            }
            catch (Exception e)
            {
                errors = new List<string>() {e.Message};
            }

            return tempPath;
        }

        public static XDocument LoadApiXDocument(string id, ref ICollection<string> errors)
        {

            errors = null;
            XDocument doc = null;
            var client = ApiClient.GetInstance();
            // Null is returned with errors left null when the id isn't a valid object id or the
            // response isn't successful; only an exception, such as from malformed XML, fills
            // errors.
            if (StringUtils.IsValidObjectId(id))
            {
                try
                {
                    var response = client.Buckets().GetXml(id);

                    if (response.success)
                    {
                        doc = XDocument.Parse(response.data);
                        
                    }
                }
                catch (Exception e)
                {
                    errors = new List<string>() {e.Message};
                }
            }
                
            return doc;
        }
        
        public static  List<Workspace> GetWorkspaces()
        {

            var workspaces = new List<Workspace>();
            
            var organizations = ApiClient.GetInstance().Organizations().Fetch();
            if (organizations.statusCode != HttpStatusCode.OK )
            {
                return workspaces;

            }

            // Workspaces are requested per organization id; an organization whose request fails
            // adds nothing and the loop continues.
            foreach (var organization in organizations.data)
            {

                var response = ApiClient.GetInstance().Workspaces().Get(organization._id);
                if (response.success )
                {
                    workspaces.AddRange( response.data);
                }

            }
        
            return workspaces;
        }
      
    }
}
