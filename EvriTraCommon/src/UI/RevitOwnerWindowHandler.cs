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
    }
}
