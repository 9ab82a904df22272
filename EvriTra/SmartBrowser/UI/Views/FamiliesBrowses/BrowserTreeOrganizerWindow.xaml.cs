/*
 * Hosts the tree organizer view model in a window and ties the window's lifetime to the view
 * model's Close event. The constructor sets the data context and subscribes, and Loaded calls
 * ViewLoaded once. Both ways out remove the Close subscription: the view model asking to close, or
 * the window closing by other means.
 */
using System;
using System.Windows;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;

/// <summary>
///     Interaction logic for BrowserTreeOrganizerWindow.xaml
/// </summary>
public partial class BrowserTreeOrganizerWindow
{
    public BrowserTreeOrganizerWindow(BrowserTreeOrganizerViewModel viewModel)
    {
        InitializeComponent();

        // A null view model leaves DataContext unset here, so the handlers below find no
        // ViewModelBase and do nothing.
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
        (DataContext as ViewModelBase)?.ViewLoaded();
        Loaded -= OptionsMainView_Loaded;
    }

    private void CloseView(bool b)
    {
        // b becomes the result that ShowDialog returns to the caller.
        DialogResult = b;
        if (DataContext is ViewModelBase viewModel) viewModel.Close -= CloseView;

        // Closed is detached first because the Close subscription was already removed just above.
        Closed -= OptionsMainView_Closed;
        Close();
    }

    private void OptionsMainView_Closed(object sender, EventArgs e)
    {
        if (DataContext is ViewModelBase viewModel) viewModel.Close -= CloseView;
    }
}
