using System.Windows;

namespace EvriTra.Common.UI
{
    public static class WindowStateSettingsHelper
    {
        /// <summary>
        /// Opens the window with its top-left corner at the mouse pointer.
        /// </summary>
        public static void SetFormLocationByMouse(Window window)
        {
            var mouse = System.Windows.Forms.Cursor.Position;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = mouse.X;
            window.Top = mouse.Y;
        }
    }
}
