/*
 * WPF UserControl code-behind with no logic beyond loading its XAML markup.
 */
using System.Windows.Controls;
namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses {
    /// <summary>
    /// Логика взаимодействия для FamilyCollectionsView.xaml
    /// </summary>
    public partial class FamilyCollectionsView : UserControl {
        public FamilyCollectionsView() {
            // Without this call the control shows nothing.
            InitializeComponent();
        }
    }
}
