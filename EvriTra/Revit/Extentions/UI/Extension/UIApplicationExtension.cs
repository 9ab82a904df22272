using Autodesk.Revit.UI;
using EvriTra.Common.Authorization;
using EvriTra.Common.ExternalApplication;

namespace EvriTra.Revit.Extentions.UI.Extension
{
    public static class UIApplicationExtension
    {
        /// <summary>The started add-in whose services and sign-in are held for users of this kind; null when none.</summary>
        public static IManageableExternalApplication<TUser> GetExternalApplicationManager<TUser>(this UIApplication uiApplication) where TUser : class, IUser
        {
            return uiApplication?.LoadedApplications.OfType<IManageableExternalApplication<TUser>>().FirstOrDefault();
        }
    }
}
