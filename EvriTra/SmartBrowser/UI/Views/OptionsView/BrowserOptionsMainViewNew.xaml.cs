/*
 * Hosts the options dialog around an OptionsMainViewModel, which becomes the data context when one
 * is given. The view model's Close event sets the DialogResult and closes the window through
 * CloseView. The window unsubscribes from that event whether CloseView closes it or it is closed
 * some other way. On first load it switches to manual sizing and tells the view model the view has
 * loaded.
 */
using EvriTra.Common.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for BrowserOptionsMainViewNew.xaml
    /// </summary>
    public partial class BrowserOptionsMainViewNew : Window
    {
        public BrowserOptionsMainViewNew(OptionsMainViewModel viewModel)
        {
            InitializeComponent();

            if (viewModel != null)
            {
                DataContext = viewModel;
                // This subscription is removed again in CloseView or OptionsMainView_Closed,
                // whichever runs.
                viewModel.Close += CloseView;
            }

            RevitOwnerWindowHandler.SetOwner(this);

            Loaded += OptionsMainView_Loaded;
            Closed += OptionsMainView_Closed;
        }

        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            // After the first layout the window keeps its content-fitted size and stops resizing
            // itself when the content changes.
            SizeToContent = SizeToContent.Manual;
            (DataContext as EvriTra.Wpf.Extensions.Base.ViewModelBase)?.ViewLoaded();
            // The handler detaches itself, so it runs only for the first Loaded event.
            Loaded -= OptionsMainView_Loaded;
        }

        private void CloseView(bool b)
        {

            try
            {
                // DialogResult can only be set on a window opened with ShowDialog; otherwise it
                // throws, and the empty catch skips the rest of the steps.
                DialogResult = b;
                var viewModel = DataContext as EvriTra.Wpf.Extensions.Base.ViewModelBase;
                if (viewModel != null)
                {
                    viewModel.Close -= CloseView;
                }

                // Unsubscribing has already happened here, so the Closed handler is detached to
                // avoid repeating it.
                this.Closed -= OptionsMainView_Closed;
                Close();
            }
            catch (Exception)
            {
            }
        }

        private void OptionsMainView_Closed(object sender, EventArgs e)
        {
            // This covers closes that do not go through CloseView, such as the title bar, so the
            // view model's Close no longer targets this window.
            var viewModel = DataContext as EvriTra.Wpf.Extensions.Base.ViewModelBase;
            if (viewModel != null)
            {
                viewModel.Close -= CloseView;
            }
        }
    }
}
