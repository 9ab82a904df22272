/*
 * Permission names tested by the Can checks on buckets, workspaces and organizations.
 */
namespace EvriTra.SmartBrowser.Common.Constants
{
    public class PermissionConstants
    {
        /// <summary>
        /// Carries the feature_ prefix that User.GetPermissions gives features, so it matches the
        /// feature modify.
        /// </summary>
        public const string FamilyModifyPermission = "feature_modify";
        public const string BrowsePermission = "browse";
        public const string UploadPermission = "upload";
        public const string ManagePermission = "manage";
        public const string AdministratorPermission = "administrator";
        public const string BucketsCreate = "buckets:create";
    }
}
