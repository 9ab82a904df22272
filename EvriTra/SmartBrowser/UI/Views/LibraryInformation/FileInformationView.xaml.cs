/*
 * Dialog window for file information whose closing is negotiated with its view model. When the
 * view model raises Close, the window closes with that dialog result and skips the veto check. A
 * close started any other way goes through ViewClosing, where CanClose can cancel it. Otherwise,
 * the view model is unsubscribed and told CloseView(true).
 */
using System;
using System.ComponentModel;
using System.Windows;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.UI.Views.LibraryInformation;

/// <summary>
///     Interaction logic for FileInformationView.xaml
/// </summary>
public partial class FileInformationView
{
    public FileInformationView(ViewModels.LibraryInformation.FileInformationViewModel viewModel)
    {
        try
        {
            InitializeComponent();

            DataContext = viewModel;
            Loaded += View_Loaded;
            Closing += ViewClosing;
            viewModel.Close += CloseView;
        }
        catch (Exception e)
        {
        }
    }

    private void View_Loaded(object sender, RoutedEventArgs e)
    {
        (DataContext as ViewModelBase)?.ViewLoaded();
        Loaded -= View_Loaded;
    }

    private void CloseView(bool b)
    {
        DialogResult = b;
        if (DataContext is ViewModelBase viewModel) viewModel.Close -= CloseView;

        // Detaching Closing first keeps a close requested by the view model itself from going
        // through CanClose.
        Closing -= ViewClosing;
        Close();
    }

    private void ViewClosing(object sender, CancelEventArgs e)
    {
        if (DataContext is not ViewModelBase viewModel) return;
        // A false CanClose cancels the close and keeps the subscription, so the view model can
        // still close the window later.
        if (!viewModel.CanClose(null))
        {
            e.Cancel = true;
            return;
        }

        // Unsubscribing first means that if viewModel.CloseView raises Close, this window's
        // CloseView is not called during its own closing.
        viewModel.Close -= CloseView;
        viewModel.CloseView(true);
    }
}
