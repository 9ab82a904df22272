using EvriTra.SmartBrowser.Models.BrowserSettings;
using System.Collections.Generic;
using System.Linq;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Utilities.Cloud;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud
{
    /// <summary>
    /// Custom Class.
    /// </summary>
    public class CloudReader
    {
        /// <summary>
        /// Workspace ids to keep. While the list is empty, every bucket group except the local one
        /// is read.
        /// </summary>
        private List<string> _filterWorkspaceIds = new List<string>();

        /// <summary>
        /// Adds each id only once, so duplicates are ignored. Returns this so calls can be chained
        /// before GetLibraryLocations.
        /// </summary>
        public CloudReader SetWorkspaceIdsToFilter(string filterWorkspaceId)
        {
            if (!_filterWorkspaceIds.Contains(filterWorkspaceId))
            {
                _filterWorkspaceIds.Add(filterWorkspaceId);
            }

            return this;
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        public List<LibraryLocation> GetLibraryLocations()
        {
            List<LibraryLocation> libraryLocations = new List<LibraryLocation>();

            // The "local" group is always skipped. With no ids set, all other groups pass;
            // otherwise only the listed ids pass.
            var bucketGroups = BucketGroupUtility.GetBucketGroups(true).Where(w =>
                w.id != "local" && (_filterWorkspaceIds?.Count == 0 || _filterWorkspaceIds.Contains(w.id)));

            foreach (var bucketGroup in bucketGroups)
            {
                // Each group gets a filter of its own, so a failed fetch adds nothing rather than
                // the previous group's results. Results are appended in group order with no
                // merging, so a location returned by two groups appears twice.
                BucketFilter bucketFilter = new BucketFilter();
                libraryLocations.AddRange(bucketFilter.SetQuery(bucketGroup.query).Search());
            }

            return libraryLocations;
        }
    }
}
