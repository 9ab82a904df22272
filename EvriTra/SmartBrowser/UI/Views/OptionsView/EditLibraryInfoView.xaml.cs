/*
 * Code-behind that only builds this control from its XAML markup.
 */
using System.Windows.Controls;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    public partial class EditLibraryInfoView : UserControl
    {
        public EditLibraryInfoView()
        {
            InitializeComponent();
        }
    }
}
