/*
 * Code-behind whose only job is to build this control from its XAML markup.
 */
using System.Windows.Controls;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    public partial class LibraryAccessControlView : UserControl
    {
        public LibraryAccessControlView()
        {
            InitializeComponent();
        }
    }
}
