/*
 * WPF UserControl code-behind whose only work is loading its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses {
    /// <summary>
    /// Логика взаимодействия для TopFamiliesBySizeView.xaml
    /// </summary>
    public partial class TopFamiliesBySizeView : UserControl {
        public TopFamiliesBySizeView() {
            // Builds the XAML element tree; without it, nothing renders.
            this.InitializeComponent();
        }
    }
}
