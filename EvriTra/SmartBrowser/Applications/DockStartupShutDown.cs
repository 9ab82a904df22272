/*
 * Static hooks for a docked startup path: startup builds the ribbon menu through the shared
 * CreateMenu instance, and shutdown does nothing.
 */
using Autodesk.Revit.UI;

namespace EvriTra.SmartBrowser.Applications
{
    public class DockStartupShutDown
    {
        public static void OnStartup(UIControlledApplication application)
        {
            Menu.CreateMenu.CreateInstance().Create(application);
        }
        public static void OnShutdown(UIControlledApplication application)
        {
        }

    }
}
