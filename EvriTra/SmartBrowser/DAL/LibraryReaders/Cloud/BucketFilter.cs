/*
 * Sends a query string to the shared bucket client and turns a successful response into library
 * locations. SetQuery replaces the query with a copy of the caller's collection. Search can set
 * "phrase". GetResults takes the "noAuth" flag out of the query and sends the rest.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients.BucketClients;

using EvriTra.SmartBrowser.Models.BrowserSettings;

using EvriTra.Utilities;
using EvriTra.SmartBrowser.DAL.Utilities;

using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud
{
    public class BucketFilter
    {
        public BucketClient client = BucketClient.GetInstance();

        public List<LibraryLocation> results = new List<LibraryLocation>();

        /// <summary>
        /// Parsing an empty string gives an empty, writable collection whose ToString produces
        /// URL-encoded query text.
        /// </summary>
        public NameValueCollection query = HttpUtility.ParseQueryString(string.Empty);

        /// <summary>
        /// Returns this so that calls can be chained, as in SetQuery(q).Search("door").
        /// </summary>
        public BucketFilter SetQuery(NameValueCollection query)
        {
            this.query = query.Copy();

            return this;
        }

        public List<LibraryLocation> Search(string phrase = "")
        {
            // A null or empty phrase leaves any phrase already in the query unchanged.
            if (!string.IsNullOrEmpty(phrase))
            {
                query.Set("phrase", phrase);
            }

            return GetResults();
        }

        public List<LibraryLocation> GetResults()
        {
            // Only the exact string "true" turns on no-auth; "True" or a missing key gives false.
            bool noAuth = query.Get("noAuth") == "true";

            // The flag is passed as an argument, not in the query text. Because it is removed, a
            // later call on the same filter fetches with auth unless the flag is set again.
            query.Remove("noAuth");

            var res = client.Fetch(query.ToString(), noAuth);

            // On failure the previous results are returned, which is an empty list on the first
            // call.
            if (res.success)
            {
                results = LibraryLocationUtilities.GetLibraryLocations(res.data);
            }

            return results;
        }
    }
}
