namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for UpdateLibraryView.xaml
    /// </summary>
    public partial class UpdateLibraryView
    {
        /// <summary>
        /// Markup-only view; the code-behind just loads the XAML.
        /// </summary>
        public UpdateLibraryView()
        {
            InitializeComponent();
        }

    }
}
