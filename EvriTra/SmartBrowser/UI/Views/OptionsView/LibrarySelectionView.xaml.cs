/*
 * Code-behind for the library selection user control; its constructor only builds the XAML-defined
 * content, with no further logic.
 */
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using System.Windows.Controls;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{

    /// <summary>
    /// Lògica d'interacció per a LibrarySelectionView.xaml
    /// </summary>
    public partial class LibrarySelectionView : UserControl
    {
        public LibrarySelectionView()
        {
            InitializeComponent();
        }
    }
}
