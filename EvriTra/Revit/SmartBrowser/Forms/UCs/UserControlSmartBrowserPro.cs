using System.Windows.Forms;
using Ac.Mui;

namespace EvriTra.Revit.SmartBrowser.Forms.UCs
{
    /// <summary>
    /// The browser's tab that presents the Pro edition.
    /// </summary>
    public class UserControlSmartBrowserPro : UserControl
    {
        public UserControlSmartBrowserPro()
        {
            Controls.Add(new Label
            {
                Name = "labelSmartBrowserPro",
                Text = Localization.GetString("labelSmartBrowserPro"),
                Dock = DockStyle.Fill,
            });
        }
    }
}
