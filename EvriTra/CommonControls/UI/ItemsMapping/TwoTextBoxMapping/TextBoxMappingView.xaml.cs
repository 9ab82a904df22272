/*
 * Code-behind for a mapping view user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace EvriTra.CommonControls.UI.ItemsMapping.TwoTextBoxMapping
{
    public partial class TextBoxMappingView : UserControl
    {
        public TextBoxMappingView()
        {
            InitializeComponent();
        }
    }
}
