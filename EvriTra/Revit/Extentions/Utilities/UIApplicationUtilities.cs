/*
 * Answers whether the signed-in user of the running add-in holds a permission, by finding that
 * add-in among the host's loaded applications and asking its authorization.
 */
using Autodesk.Revit.UI;
using EvriTra.Common.Authorization;
using EvriTra.Revit.Extentions.UI.Extension;

namespace EvriTra.Revit.Extentions.Utilities
{
    public static class UIApplicationUtilities
    {
        /// <summary>Whether the user signed in to the started add-in holds the permission.</summary>
        public static bool CanHandle<TUser>(this UIApplication uiApplication, IPermission permission) where TUser : class, IUser
        {
            // A missing add-in, manager or authorization leaves null here, so the check answers
            // false instead of throwing.
            var authorization = uiApplication.GetExternalApplicationManager<TUser>()?.ExternalApplicationManager?.Authorization;
            return authorization != null && authorization.CanHandle(permission);
        }
    }
}
