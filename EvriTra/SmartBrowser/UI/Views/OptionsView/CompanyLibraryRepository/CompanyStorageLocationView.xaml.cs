/*
 * Code-behind for a WPF user control whose layout and bindings live in its XAML; the constructor
 * only builds that markup.
 */
using System.Windows.Controls;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView.CompanyLibraryRepository
{
    /// <summary>
    /// Interaction logic for CompanyStorageLocationView.xaml
    /// </summary>
    public partial class CompanyStorageLocationView : UserControl
    {
        public CompanyStorageLocationView()
        {
            InitializeComponent();
        }
    }
}
