/*
 * Code-behind whose only job is to build this control from its XAML markup.
 */
using System.Windows.Controls;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    public partial class LibraryInformationView : UserControl
    {
        public LibraryInformationView()
        {
            InitializeComponent();
        }
    }
}
