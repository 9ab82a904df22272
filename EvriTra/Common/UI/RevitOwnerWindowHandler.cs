using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace EvriTra.Common.UI
{
    /// <summary>
    /// The host's main window as the owner of the add-in's windows.
    /// </summary>
    public class RevitOwnerWindowHandler : IWin32Window
    {
        public IntPtr Handle => Process.GetCurrentProcess().MainWindowHandle;

        /// <summary>
        /// Makes the host's main window the owner of the window, so it stays above the host.
        /// </summary>
        public static void SetOwner(System.Windows.Window window)
        {
            new System.Windows.Interop.WindowInteropHelper(window).Owner = new RevitOwnerWindowHandler().Handle;
        }

        /// <summary>
        /// Opens the window over the host's main window, its parent.
        /// </summary>
        public static void SetParent(System.Windows.Window window)
        {
            SetOwner(window);
        }
    }
}
