using System.Windows.Controls;
namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses {
    /// <summary>
    /// Логика взаимодействия для FamilyTypeView.xaml
    /// </summary>
    public partial class FamilyTypeView : UserControl {
        /// <summary>
        /// cbFamilyType and UnselectedText1 exist only after InitializeComponent has run.
        /// </summary>
        public FamilyTypeView() {
            InitializeComponent();
        }
    }
}
