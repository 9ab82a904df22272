/*
 * Assembles the workspace list shown to users: a local workspace built in code, optionally
 * followed by the cloud workspaces from BucketUtility.
 */
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.Mui;

namespace EvriTra.SmartBrowser.Common.Cloud.Utilities
{
    public static class WorkspaceUtility
    {
        public static List<Workspace> GetWorkspaces(bool getCloudWorkspaces = true)
        {
            var workspaces = GetLocalWorkspace();
            if (getCloudWorkspaces)
            {
                workspaces.AddRange(GetCloudWorkspaces());
            }

            return workspaces;
        }

        public static List<Workspace> GetCloudWorkspaces()
        {
            return BucketUtility.GetWorkspaces()
                .Where(w => w._id != WorkspaceConstants.FavoriteWorkspaceId)
                .ToList();
        }
        
        public static List<Workspace> GetLocalWorkspace()
        {
            return new List<Workspace> { new Workspace
            {
                // The label comes from the string table, falling back to
                // WorkspaceConstants.LocalWorkspaceLabel. The id local is what BucketGroupUtility
                // maps to the local filter.
                name = SmartBrowserMui.GetString(
                    "labelLocalLibraries", // Stringtable key
                     WorkspaceConstants.LocalWorkspaceLabel),
                _id = WorkspaceConstants.LocalWorkspaceId
            } };
        }
    }
}
