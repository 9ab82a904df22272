/*
 * WPF user control whose constructor only loads its markup-defined layout, with no added behaviour
 * here.
 */
using System.Windows.Controls;

namespace EvriTra.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// Interaction logic for SimpleMultiSelectionUserControl.xaml
    /// </summary>
    public partial class SimpleMultiSelectionUserControl : UserControl
    {
        public SimpleMultiSelectionUserControl()
        {
            // Builds the markup-declared elements, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
