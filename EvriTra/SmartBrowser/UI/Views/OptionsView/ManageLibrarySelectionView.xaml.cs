/*
 * Code-behind for the manage library selection user control; its constructor only builds the
 * XAML-defined content, with no other behaviour.
 */
using System.Windows.Controls;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for ManageLibrarySelectionView.xaml
    /// </summary>
    public partial class ManageLibrarySelectionView : UserControl
    {
        public ManageLibrarySelectionView()
        {
            InitializeComponent();
        }
    }
}
