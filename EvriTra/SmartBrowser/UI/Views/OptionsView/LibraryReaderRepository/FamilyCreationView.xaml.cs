/*
 * Code-behind for the family creation options user control; its constructor only builds the
 * XAML-defined content, and it adds no other behaviour.
 */
using System.Windows.Controls;
using EvriTra.SmartBrowser.Models.BrowserSettings;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView.LibraryReaderRepository
{
    /// <summary>
    /// Interaction logic for FamilyCreationView.xaml
    /// </summary>
    public partial class FamilyCreationView : UserControl
    {
        public FamilyCreationView()
        {
            InitializeComponent();
        }
    }
}
