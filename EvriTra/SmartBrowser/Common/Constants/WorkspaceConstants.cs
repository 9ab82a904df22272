/*
 * Ids, fallback labels and query filters for the built-in local, favorites and public library
 * groups.
 */
namespace EvriTra.SmartBrowser.Common.Constants
{
    public class WorkspaceConstants
    {
        public WorkspaceConstants()
        {
        }

        public static string LocalWorkspaceId = "local";
        public static string LocalWorkspaceLabel = "Local Libraries";
        /// <summary>
        /// Filter strings are query text; BucketGroup parses favorites=true, for example, into key
        /// favorites with value true.
        /// </summary>
        public static string LocalWorkspaceFilter = "local=true";

        public static string FavoriteWorkspaceId = "favorites";
        public static string FavoriteWorkspaceLabel = "Favorite Libraries";
        public static string FavoriteWorkspaceFilter = "favorites=true";

        public static string PublicLibrariesId = "public";
        public static string PublicLibrariesLabel = "Public Libraries";
        public static string PublicLibrariesFilter = "phrase=&scope=public";
    }
}
