/*
 * Code-behind that only loads the control's XAML; everything it shows and does is declared there.
 */
using System.Windows.Controls;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for ConfigureLibraryView.xaml
    /// </summary>
    public partial class ConfigureLibraryView : UserControl
    {
        public ConfigureLibraryView()
        {
            InitializeComponent();
        }
    }
}
