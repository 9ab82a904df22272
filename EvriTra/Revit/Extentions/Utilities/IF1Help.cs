using System.Windows.Forms;

namespace EvriTra.Revit.Extentions.Utilities
{
    /// <summary>
    /// A window that opens the add-in's help when the user presses F1.
    /// </summary>
    public interface IF1Help
    {
        void OpenHelp(object sender, HelpEventArgs hlpevent);
    }
}
