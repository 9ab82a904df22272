/*
 * Code-behind with no logic of its own beyond loading the control's XAML content.
 */
using System.Windows.Controls;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for DeleteLibraryView.xaml
    /// </summary>
    public partial class DeleteLibraryView : UserControl
    {
        public DeleteLibraryView()
        {
            InitializeComponent();
        }
    }
}
