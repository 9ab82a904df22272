/*
 * Code-behind for the library load selection user control; its constructor only builds the
 * XAML-defined content, and it adds no other behaviour.
 */
using System.Windows.Controls;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for LibraryLoadSelectionView.xaml
    /// </summary>
    public partial class LibraryLoadSelectionView : UserControl
    {
        public LibraryLoadSelectionView()
        {
            InitializeComponent();
        }
    }
}
