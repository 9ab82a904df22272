using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.DwfxManager
{
    /// <summary>
    /// Drives the DWFx viewer, a program of its own ("EvriTra.Revit.DwfxViewer.exe" beside the
    /// add-in) that shows a family's 3D preview.
    /// </summary>
    public static class DwfxExternalFormManager
    {
        private const string ViewerProcessName = "EvriTra.Revit.DwfxViewer";

        private static string ViewerPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(DwfxExternalFormManager).Assembly.Location), ViewerProcessName + ".exe"); }
        }

        public static bool CheckForDwfViewerProcess()
        {
            return Process.GetProcessesByName(ViewerProcessName).Length > 0;
        }

        public static bool CheckForDwfViewerProcessVisible()
        {
            return Process.GetProcessesByName(ViewerProcessName).Any(p => p.MainWindowHandle != IntPtr.Zero);
        }

        /// <summary>
        /// True when the viewer program is installed beside the add-in.
        /// </summary>
        public static bool GetViewerStatus()
        {
            return File.Exists(ViewerPath);
        }

        public static void StartHiddenDwfxViewForm()
        {
            if (GetViewerStatus() && !CheckForDwfViewerProcess())
            {
                Process.Start(new ProcessStartInfo(ViewerPath) { WindowStyle = ProcessWindowStyle.Hidden, UseShellExecute = false });
            }
        }

        /// <summary>
        /// Opens the family's DWFx file in the viewer.
        /// </summary>
        public static void ShowDwfxViewForm(oFamily family)
        {
            if (family == null || !GetViewerStatus())
            {
                return;
            }
            Process.Start(new ProcessStartInfo(ViewerPath, "\"" + family.DWFXPath + "\"") { UseShellExecute = false });
        }

        /// <summary>
        /// Opens the DWFx file in the viewer.
        /// </summary>
        public static void ShowDwfxViewForm(string dwfxPath)
        {
            if (!GetViewerStatus())
            {
                return;
            }
            Process.Start(new ProcessStartInfo(ViewerPath, "\"" + dwfxPath + "\"") { UseShellExecute = false });
        }

        /// <summary>
        /// The window handle of the started viewer, waiting up to the given milliseconds for it;
        /// null when the viewer has no window by then.
        /// </summary>
        public static object GetStartedProcessWithProceseCountCheckLoopHWND(int milliseconds)
        {
            var waitUntil = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                var process = Process.GetProcessesByName(ViewerProcessName).FirstOrDefault(p => p.MainWindowHandle != IntPtr.Zero);
                if (process != null)
                {
                    return process.MainWindowHandle.ToInt32();
                }
                Thread.Sleep(100);
            }
            while (DateTime.Now < waitUntil);
            return null;
        }
    }
}
