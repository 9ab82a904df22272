using System.Windows.Controls;
namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses {
    /// <summary>
    /// Логика взаимодействия для FamilyControlView.xaml
    /// </summary>
    public partial class FamilyControlView : UserControl {
        /// <summary>
        /// Loads FamilyControlView.xaml, which holds only an empty Grid.
        /// </summary>
        public FamilyControlView() {
            InitializeComponent();
        }
    }
}
