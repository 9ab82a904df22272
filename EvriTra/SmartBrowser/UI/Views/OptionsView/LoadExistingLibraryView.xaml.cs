/*
 * Code-behind for the user control that loads an existing library; its constructor only builds the
 * XAML-defined content, with no other logic.
 */
using System.Windows.Controls;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using System.Windows;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for LoadExistingLibraryView.xaml
    /// </summary>
    public partial class LoadExistingLibraryView : UserControl
    {
        public LoadExistingLibraryView()
        {
            InitializeComponent();
        }
    }
}
