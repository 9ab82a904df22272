/*
 * Code-behind for the library type selection view, whose constructor only builds the XAML content.
 */
namespace EvriTra.SmartBrowser.UI.Views.OptionsView.LibraryTypeSelection
{
    /// <summary>
    /// Interaction logic for LibraryTypeSelectionView.xaml
    /// </summary>
    public partial class LibraryTypeSelectionView
    {
        public LibraryTypeSelectionView()
        {
            InitializeComponent();
        }

    }
}
