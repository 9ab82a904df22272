/*
 * Code-behind for the option selection user control; its constructor only builds the XAML-defined
 * content, with no other logic.
 */
using System.Windows.Controls;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for OptionSelectionView.xaml
    /// </summary>
    public partial class OptionSelectionView : UserControl
    {
        public OptionSelectionView()
        {
            InitializeComponent();
        }
    }
}
