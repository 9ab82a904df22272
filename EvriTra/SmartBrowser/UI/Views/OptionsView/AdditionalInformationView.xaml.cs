/*
 * Code-behind for a user control whose one piece of logic opens clicked hyperlinks outside the
 * application.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for AdditionalInformationView.xaml
    /// </summary>
    public partial class AdditionalInformationView : UserControl
    {
        public AdditionalInformationView()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute hands the address to the operating system's default handler instead
            // of running it as an executable.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            // Marking the event handled stops it from travelling further up the element tree.
            e.Handled = true;
        }
    }
}
