/*
 * User control for selecting items whose code-behind only runs Preloader.Load before
 * InitializeComponent builds its XAML content.
 */
using System.Windows;
using System.Windows.Controls;
using EvriTra.Common.ExtensionMethods;
using EvriTra.Wpf.Preload;
using Key = System.Windows.Input.Key;

namespace EvriTra.BimTreeCore.UI.Grouping
{
    public partial class SimpleSelectItemsView : UserControl
    {
        public SimpleSelectItemsView()
        {
            Preloader.Load();
            InitializeComponent();
        }
    }
}
