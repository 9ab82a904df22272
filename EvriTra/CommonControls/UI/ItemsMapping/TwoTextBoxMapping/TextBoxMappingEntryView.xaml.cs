/*
 * Code-behind for a mapping entry user control; its constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace EvriTra.CommonControls.UI.ItemsMapping.TwoTextBoxMapping
{
    public partial class TextBoxMappingEntryView : UserControl
    {
        public TextBoxMappingEntryView()
        {
            InitializeComponent();
        }
    }
}
