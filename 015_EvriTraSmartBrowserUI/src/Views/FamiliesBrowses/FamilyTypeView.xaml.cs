using System.Windows.Controls;
using EvriTra.SmartBrowser.UI.ViewModels.ControlOpeners.FamiliesBrowses;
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
