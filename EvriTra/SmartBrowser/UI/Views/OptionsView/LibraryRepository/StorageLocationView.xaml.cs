/*
 * Code-behind for the library storage location user control; its constructor builds the
 * XAML-defined content, and the combo box selection handler is wired from that markup.
 */
using System.Windows.Controls;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView.LibraryRepository
{
    /// <summary>
    /// Interaction logic for StorageLocationView.xaml
    /// </summary>
    public partial class StorageLocationView : UserControl
    {
        public StorageLocationView()
        {
            InitializeComponent();
        }

        private void comboBoxLibraryStorageLocation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
