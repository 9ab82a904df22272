/*
 * Turns list selection into state on the main view model. A plain selection change only points the
 * favorites at the chosen bucket and marks it local or cloud. The mouse-button handler does the
 * same and also makes the bucket the opened repository, then calls Open. The wheel, while the
 * layout manager's IsControlDown reports true, zooms instead of scrolling.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvriTra.CommonControls.UI.ViewLayoutManagement;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.HelperViewModels;

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;

/// <summary>
///     Interaction logic for BucketListView.xaml
/// </summary>
public partial class BucketListView
{
    public BucketListView()
    {
        try
        {
            InitializeComponent();
        }
        catch (Exception e)
        {
        }
    }

    private void OpenSelectedBucketChanged(object sender, MouseButtonEventArgs e)
    {
        ChangeSelectedBucket(true);
    }

    private void SelectedBucketSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        ChangeSelectedBucket(false);
    }

    /// <summary>
    /// Both handlers share this path, and open is true only when it is reached from the
    /// mouse-button handler.
    /// </summary>
    private void ChangeSelectedBucket(bool open)
    {
        var viewModel = DataContext as BucketListViewModel;
        if (DataContext == null) return;
        // SelectedItem is cast to LibraryRepositoryViewModel without a type check, so the list's
        // items are expected to be of that type.
        var item = Bucketslb.SelectedItem;
        if (item != null)
        {
            // The favorites bucket id follows every selection, whether or not the bucket is
            // opened.
            viewModel.MainViewModel.FavoritesVM.SetBucketId((item as LibraryRepositoryViewModel).LibLocation.ID);

            if (open)
            {
                // The selected repository, the families list and the displayed name are all set to
                // the same bucket before Open is called.
                viewModel.MainViewModel.SelectedFamilyRepository = item as LibraryRepositoryViewModel;
                viewModel.MainViewModel.FamiliesListVM.LibraryRepositoryVm = item as LibraryRepositoryViewModel;
                viewModel.MainViewModel.OpenedFamilyName = (item as LibraryRepositoryViewModel).LibLocation.StorageName;
                viewModel.Open();
            }

            // Any storage type other than Local counts as cloud.
            if ((item as LibraryRepositoryViewModel).LibLocation.StorageType == LibraryStorageType.Local)
                viewModel.MainViewModel.FavoritesVM.SelectedItemTypeCloud = false;
            else
                viewModel.MainViewModel.FavoritesVM.SelectedItemTypeCloud = true;
        }
    }

    private void BucketListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        if ((DataContext as BucketListViewModel)?.ViewLayoutManager is { } viewLayoutManager &&
            viewLayoutManager.IsControlDown())
        {
            // A positive Delta zooms in; a Delta of zero or below zooms out.
            Action action = e.Delta > 0 ? viewLayoutManager.ZoomIn : viewLayoutManager.ZoomOut;
            action();
            // Handling the preview event keeps the same wheel turn from also scrolling the list.
            e.Handled = true;
        }
    }
}
