using System.Windows.Controls;
namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses {
    /// <summary>
    /// Логика взаимодействия для TagView.xaml
    /// </summary>
    public partial class TagView : UserControl {
        /// <summary>
        /// Loads TagView.xaml, which holds only an empty Grid.
        /// </summary>
        public TagView() {
            this.InitializeComponent();
        }
    }
}
