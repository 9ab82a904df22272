using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.Applications
{
    public static class Utilities
    {
        /// <summary>
        /// The external family browser window while it is open.
        /// </summary>
        public static Form FamilyBrowserForm;

        /// <summary>
        /// Closes the external family browser window, if it is open.
        /// </summary>
        public static void FamilyBrowserFormShutDown()
        {
            if (FamilyBrowserForm != null && !FamilyBrowserForm.IsDisposed)
            {
                FamilyBrowserForm.Close();
            }
            FamilyBrowserForm = null;
        }
    }
}
