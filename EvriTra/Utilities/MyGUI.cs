/*
 * Places a form at the mouse pointer by forwarding to FormLocation.
 */
using System.Windows.Forms;

namespace EvriTra.Utilities
{
    public static class MyGUI
    {
        public static void SetFormLocationByMouse(Form form)
        {
            FormLocation.SetFormLocationByMouse(form);
        }
    }
}
