namespace EvriTra.SmartBrowser.UI.Views.OptionsView.LibrarySynchronization
{
    /// <summary>
    /// Interaction logic for SynchronizationView.xaml
    /// </summary>
    public partial class SynchronizationView
    {
        /// <summary>
        /// Only initializes the XAML; synchronization is handled through the markup's bindings.
        /// </summary>
        public SynchronizationView()
        {
            InitializeComponent();
        }
    }
}
