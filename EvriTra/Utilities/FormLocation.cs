using System.Drawing;
using System.Windows.Forms;

namespace EvriTra.Utilities
{
    public static class FormLocation
    {
        /// <summary>
        /// Places the form at the mouse, kept inside the screen the mouse is on.
        /// </summary>
        public static void SetFormLocationByMouse(Form form)
        {
            Point mouse = Control.MousePosition;
            Rectangle area = Screen.FromPoint(mouse).WorkingArea;
            int x = System.Math.Max(area.Left, System.Math.Min(mouse.X, area.Right - form.Width));
            int y = System.Math.Max(area.Top, System.Math.Min(mouse.Y, area.Bottom - form.Height));
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(x, y);
        }
    }
}
