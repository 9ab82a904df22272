/*
 * Updates the options main view model whenever the library tree selection changes, setting which
 * buttons are enabled and which removal option is shown. The main view model is reached through
 * the tree's LibraryTreeViewModel DataContext. Selecting a LibraryLocation makes it the active
 * location and enables buttons, while selecting a StorageLoacationViewModel group node disables
 * them. The quick update and manage buttons are then recomputed from the flags just set.
 */
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.UI.ViewModels.OptionsViewModel;
using System.Windows.Controls;
using System.Windows;

namespace EvriTra.SmartBrowser.UI.Views.OptionsView
{
    /// <summary>
    /// Interaction logic for LibraryTreeView.xaml
    /// </summary>
    public partial class LibraryTreeView : UserControl
    {
        public LibraryTreeView()
        {
            InitializeComponent();
        }
       
        private void TreeViewSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            LibraryTreeViewModel treeViewModel = this.DataContext as LibraryTreeViewModel;
            if (e.NewValue is LibraryLocation)
            {
                treeViewModel.SetActiveLibraryLocation((LibraryLocation)e.NewValue);
                treeViewModel.OptionsMainVm.EnableOptionButton = treeViewModel.OptionsMainVm.CanManageLibrary();
                treeViewModel.OptionsMainVm.EnableInformationButton = true;
                treeViewModel.OptionsMainVm.IfNullEnableOptionButton = true;
                // Cloud locations show only the cloud share removal option, and every other
                // storage type shows only the local removal option.
                if (((LibraryLocation)e.NewValue).StorageType == LibraryStorageType.Cloud)
                {
                    treeViewModel.OptionsMainVm.RemoveLocalFromListVisibility = Visibility.Collapsed;
                    treeViewModel.OptionsMainVm.RemoveShareCloudVisibility = Visibility.Visible;
                }
                else
                {
                    treeViewModel.OptionsMainVm.RemoveLocalFromListVisibility = Visibility.Visible;
                    treeViewModel.OptionsMainVm.RemoveShareCloudVisibility = Visibility.Collapsed;
                }
            }
            else if (e.NewValue is StorageLoacationViewModel)
            {
                // Choosing a group node instead of a library clears the options flag, so the quick
                // update and manage buttons below are disabled as well.
                treeViewModel.OptionsMainVm.EnableOptionButton = false;
                treeViewModel.OptionsMainVm.IfNullEnableOptionButton = false;
                treeViewModel.OptionsMainVm.EnableInformationButton = false;
                treeViewModel.OptionsMainVm.EnableOptionButtonIfNotCloud = false;
            }

            if (treeViewModel?.OptionsMainVm != null)
            {
                // With IfNullEnableOptionButton true, a cloud location enables the button only
                // while IsLoggedIn is true, and a non-cloud location enables it regardless of
                // login.
                treeViewModel.OptionsMainVm.EnabledQuickUpdateButton = treeViewModel.OptionsMainVm.IfNullEnableOptionButton && (!treeViewModel.OptionsMainVm.IsCloud || treeViewModel.OptionsMainVm.IsLoggedIn);
                treeViewModel.OptionsMainVm.EnabledManageButton = treeViewModel.OptionsMainVm.IfNullEnableOptionButton && (!treeViewModel.OptionsMainVm.IsCloud || treeViewModel.OptionsMainVm.IsLoggedIn);
            }
        }

    }
}
