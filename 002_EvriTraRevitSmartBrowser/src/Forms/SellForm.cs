using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// The window that offers the browser's families for sale.
    /// </summary>
    public class SellForm : Form
    {
    }
}
