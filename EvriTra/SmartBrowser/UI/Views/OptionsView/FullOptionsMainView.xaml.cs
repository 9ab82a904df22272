/*
 * Hosts the full options window and closes it when its FullOptionsMainViewModel raises Close,
 * passing the flag on as the dialog result. A null view model is accepted: the window then has no
 * DataContext, so the load notification and the close cleanup do nothing. The Close subscription
 * is dropped on either close path.
 */
using System.Windows;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for FullOptionsMainView.xaml
    /// </summary>
    public partial class FullOptionsMainView : Window
    {
        public FullOptionsMainView(FullOptionsMainViewModel viewModel)
        {
            InitializeComponent();
            if (viewModel != null)
            {
                DataContext = viewModel;
                viewModel.Close += CloseView;
            }

            Loaded += OptionsMainView_Loaded;
            Closed += OptionsMainView_Closed;
        }

        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            // Switching to manual sizing after the first layout keeps the size fitted to content
            // at load, but later content changes no longer resize the window.
            SizeToContent = SizeToContent.Manual;
            (DataContext as ViewModelBase)?.ViewLoaded();
            Loaded -= OptionsMainView_Loaded;
        }
        private void CloseView(bool b)
        {
            DialogResult = b;
            if (DataContext is ViewModelBase viewModel)
                viewModel.Close -= CloseView;
            // Detached before Close so the cleanup handler does not run again after the
            // subscription was already removed.
            Closed -= OptionsMainView_Closed;
            Close();
        }
        private void OptionsMainView_Closed(object sender, System.EventArgs e)
        {
            if (DataContext is ViewModelBase viewModelBase)
                viewModelBase.Close -= CloseView;
        }
    }
}
