/*
 * Shows a CompanyLibraryRepositoryViewModel in a window, which the view model closes by raising
 * Close with the dialog result. On the first Loaded event the window stops sizing to its content
 * and calls ViewLoaded. The Close subscription is removed whether the view model or the user
 * closes the window, so the view model stops referencing it.
 */
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using EvriTra.SmartBrowser.UI.Views.OptionsView.CompanyLibraryRepository;
using System;
using System.Windows;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for SimpleBrowserOptionsMainView.xaml
    /// </summary>
    public partial class SimpleBrowserOptionsMainView : Window
    {
        public SimpleBrowserOptionsMainView(CompanyLibraryRepositoryViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Close += CloseView;
            this.Loaded += OptionsMainView_Loaded;
            this.Closed += OptionsMainView_Closed;
        }

        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            this.SizeToContent = SizeToContent.Manual;
            (DataContext as ViewModelBase)?.ViewLoaded();
            this.Loaded -= OptionsMainView_Loaded;
        }
        private void CloseView(bool b)
        {
            DialogResult = b;
            if (DataContext is ViewModelBase sm) sm.Close -= CloseView;
            // Closed is detached before Close() runs so that the same unsubscribe is not repeated
            // when the window raises Closed.
            Closed -= OptionsMainView_Closed;
            Close();
        }
        private void OptionsMainView_Closed(object sender, EventArgs e)
        {
            if (DataContext is ViewModelBase sm) sm.Close -= CloseView;
        }
    }
}
