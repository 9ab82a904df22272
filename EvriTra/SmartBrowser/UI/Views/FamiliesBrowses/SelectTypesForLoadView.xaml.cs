/*
 * Modal-style window for choosing types to load: the view model's Close event sets DialogResult
 * and closes the window, and the Loaded handler notifies the view model and places the window near
 * the mouse. Both close paths detach from the view model's Close event.
 */
using System;
using System.Windows;
using EvriTra.Common.UI;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses
{
    public partial class SelectTypesForLoadView 
    {

        public SelectTypesForLoadView(SelectTypesForLoadViewModel viewModel)
        {
            InitializeComponent();
            if (viewModel != null)
            {
                DataContext = viewModel;
                viewModel.Close += CloseView;
            }
            // The Loaded handler runs once and calls the view model's ViewLoaded before
            // positioning.
            Loaded += OptionsMainView_Loaded;
            Closed += OptionsMainView_Closed;
        }

        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as EvriTra.Wpf.Extensions.Base.ViewModelBase)?.ViewLoaded();

            Loaded -= OptionsMainView_Loaded;

            WindowStateSettingsHelper.SetFormLocationByMouse(this);

        }
        private void CloseView(bool b)
        {
            // DialogResult can only be set on a window opened with ShowDialog, which also returns
            // this value to the caller.
            DialogResult = b;
            if (DataContext is EvriTra.Wpf.Extensions.Base.ViewModelBase viewModel)
            {
                viewModel.Close -= CloseView;
            }
            // The Close subscription is already removed here, so the Closed handler is detached
            // before closing.
            Closed -= OptionsMainView_Closed;
            Close();
        }
        private void OptionsMainView_Closed(object sender, EventArgs e)
        {
            // Covers closes not started by the view model, such as the title-bar button.
            if (DataContext is EvriTra.Wpf.Extensions.Base.ViewModelBase viewModel)
            {
                viewModel.Close -= CloseView;
            }
        }
    }
}
