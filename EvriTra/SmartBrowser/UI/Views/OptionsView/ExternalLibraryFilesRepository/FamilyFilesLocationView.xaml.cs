/*
 * Code-behind for the family files location user control; its constructor only builds the
 * XAML-defined content, and it holds no further logic.
 */
using System.Windows.Controls;
using EvriTra.SmartBrowser.Models.BrowserSettings;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView.ExternalLibraryFilesRepository
{
    /// <summary>
    /// Interaction logic for FamilyFilesLocationView.xaml
    /// </summary>
    public partial class FamilyFilesLocationView : UserControl
    {
        public FamilyFilesLocationView()
        {
            InitializeComponent();
        }
    }
}
