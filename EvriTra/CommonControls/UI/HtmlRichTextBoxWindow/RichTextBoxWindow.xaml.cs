/*
 * Window whose constructor runs the preloader before loading its XAML, and whose OK handler just
 * closes it.
 */
using System.Windows;
using EvriTra.Wpf.Preload;

namespace EvriTra.CommonControls.UI.HtmlRichTextBoxWindow
{
    /// <summary>
    /// Interaction logic for RichTextBoxWindow.xaml
    /// </summary>
    public partial class RichTextBoxWindow : Window
    {
        public RichTextBoxWindow()
        {
            // Called before InitializeComponent, so it finishes before the XAML is loaded.
            Preloader.Load();
            InitializeComponent();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
