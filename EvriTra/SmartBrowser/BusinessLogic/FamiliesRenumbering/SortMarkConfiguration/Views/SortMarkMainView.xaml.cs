using System.Windows;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration.Views
{
    /// <summary>
    /// The Sort and Mark window over a SortMarkMainViewModel: it tells the view model when it is
    /// loaded, and the view model closes it with the dialog result.
    /// </summary>
    public partial class SortMarkMainView : Window
    {
        public SortMarkMainView(bool topmost)
        {
            InitializeComponent();
            Topmost = topmost;
            Loaded += (sender, e) => (DataContext as ViewModelBase)?.ViewLoaded();
        }

        public void CloseView(bool result)
        {
            DialogResult = result;
        }
    }
}
