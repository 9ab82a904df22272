/*
 * Code-behind for the user control that loads an existing cloud library; its constructor only
 * builds the XAML-defined content, and this file has no further logic.
 */
using System.Windows.Controls;
using System.Windows;
using EvriTra.SmartBrowser.UI.Views.OptionsView.LibraryRepository;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for LoadExistingCloudLibraryView.xaml
    /// </summary>
    public partial class LoadExistingCloudLibraryView : UserControl
    {
        public LoadExistingCloudLibraryView()
        {
            InitializeComponent();
        }
    }
}
