/*
 * Ends every running process named EvriTra.Revit.DwfxViewer; any exception, such as one from Kill,
 * is swallowed and ends the loop.
 */
using System.Diagnostics;

namespace EvriTra.SmartBrowser.Common
{
    public static class DwfxViewerUtils
    {
        public static void DWFViewerFormShutDown()
        {
            try
            {
                var processes = Process.GetProcessesByName("EvriTra.Revit.DwfxViewer");
                foreach (var process in processes)
                {
                    process.Kill();
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
