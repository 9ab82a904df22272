/*
 * Fetches the current user's favorites through the shared UserClient and turns the response data
 * into library locations.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.DAL.Utilities;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud
{
    /// <summary>
    /// Custom Class.
    /// </summary>
    public class FavoriteBucketFilter
    {
        /// <summary>
        /// Custom property.
        /// </summary>
        private UserClient _client = UserClient.GetInstance();

        /// <summary>
        /// Custom method.
        /// </summary>
        public List<LibraryLocation> GetResults()
        {
            List<LibraryLocation> returnValues = new List<LibraryLocation>();

            var response = _client.GetFavorites();
            // When the call does not report success, the caller gets an empty list rather than
            // null.
            if (response.success)
            {
                returnValues = LibraryLocationUtilities.GetLibraryLocations(response.data);
            }

            return returnValues;
        }
    }
}
