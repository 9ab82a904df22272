/*
 * Turns the workspace list into bucket groups, each pairing a label with a parsed query filter.
 * When cloud groups are requested, it appends a favorites group.
 */
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Cloud.Utilities;
using EvriTra.SmartBrowser.Common.Constants;

namespace EvriTra.SmartBrowser.Common.Utilities.Cloud
{
    public static class BucketGroupUtility
    {
        public static List<BucketGroup> GetBucketGroups(bool getCloudBucketGroups = true)
        {
            List<BucketGroup> bucketGroups = WorkspaceUtility.GetWorkspaces(getCloudBucketGroups)
                .Select(workspace =>
                {
                    // The local workspace uses local=true; any other workspace, say id abc, gets
                    // workspace=abc.
                    var query = workspace._id == WorkspaceConstants.LocalWorkspaceId
                        ? WorkspaceConstants.LocalWorkspaceFilter
                        : $"{"workspace"}={workspace._id}";
                    
                    return new BucketGroup(workspace.name, query, workspace._id); 
                }).ToList();

            // Favorites comes last, and only with cloud groups, since WorkspaceUtility strips the
            // cloud favorites workspace.
            if (getCloudBucketGroups)
            {
                bucketGroups.Add(new BucketGroup(
                    WorkspaceConstants.FavoriteWorkspaceLabel, 
                    WorkspaceConstants.FavoriteWorkspaceFilter, 
                    WorkspaceConstants.FavoriteWorkspaceId)); 
            }
            
            return bucketGroups;
        }
    }
}
