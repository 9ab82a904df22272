/*
 * Hosts the options window bound to an OptionsMainViewModel, closing it when the view model raises
 * Close with a dialog result. The view model is notified once, on the window's first load. The
 * Close subscription is removed whether the view model or the user closes the window, so the view
 * model no longer references it.
 */
using System.Windows;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for BrowserOptionsMainView.xaml
    /// </summary>
    public partial class BrowserOptionsMainView : Window
    {
        public BrowserOptionsMainView(OptionsMainViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Close += CloseView;
            Loaded += OptionsMainView_Loaded;
            Closed += OptionsMainView_Closed;
        }

        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModelBase)?.ViewLoaded();
            // Unsubscribing makes ViewLoaded run only on the first load.
            Loaded -= OptionsMainView_Loaded;
        }
        private void CloseView(bool b)
        {
            // Setting DialogResult needs the window to have been opened with ShowDialog.
            DialogResult = b;
            if (DataContext is ViewModelBase viewModel)
                viewModel.Close -= CloseView;
            // Detached before Close so the cleanup handler does not repeat the work already done
            // above.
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
