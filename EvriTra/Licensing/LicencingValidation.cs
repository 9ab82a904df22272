using Autodesk.Revit.UI;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Licensing
{
    public static class LicencingValidation
    {
        /// <summary>
        /// Runs start only when the licence check passes; otherwise tells the user that no valid
        /// licence was found and runs nothing. Errors of the check or of start are shown, not thrown
        /// to the host.
        /// </summary>
        public static void StartIfValid(Action start, Func<bool> checkLicense)
        {
            try
            {
                if (checkLicense())
                    start();
                else
                    TaskDialog.Show(ConfigAppDomain.GetComponentDisplayName(), Ac.Mui.Localization.GetString("messageNoValidLicence", "No valid licence was found for this product."));
            }
            catch (Exception e)
            {
                Ac.Gui.Forms.ExceptionHandler.Show(e);
            }
        }
    }
}
