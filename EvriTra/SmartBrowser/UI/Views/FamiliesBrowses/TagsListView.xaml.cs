using System.Windows.Controls;
namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses {
    /// <summary>
    /// Логика взаимодействия для TagsListView.xaml
    /// </summary>
    public partial class TagsListView : UserControl {
        /// <summary>
        /// listBox stays null until InitializeComponent loads the XAML.
        /// </summary>
        public TagsListView() {
            this.InitializeComponent();
        }
    }
}
