/*
 * Code-behind with no logic of its own; the constructor only loads the control's XAML content and
 * bindings.
 */
using System.Windows.Controls;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for LibraryInformationReviewView.xaml
    /// </summary>
    public partial class LibraryInformationReviewView : UserControl
    {
        public LibraryInformationReviewView()
        {
            InitializeComponent();
        }
    }
}
