/*
 * Coordinates the families tree panel's two popups and its tree selection with
 * FamiliesTreeViewModel. While the pointer is over the tree expander, the browser popup is pinned
 * open. Clicking the tags expander toggles the tagging popup: opening calls InitTagging first, and
 * closing hides the popup and calls OnTaggingCLose only when tagging reports changes. A click on
 * the browser expander also closes tagging. Opening either popup sends an analytics event, and the
 * tree's selected node is mirrored into SelectedNodes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.UI.ViewModels.Browser.BrowserTreeOrganizer;
using EvriTra.Wpf.Controls.CustomControls.TreeViews;

namespace EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;

/// <summary>
///     Interaction logic for FamiliesTreeView.xaml
/// </summary>
public partial class FamiliesTreeView
{
    public FamiliesTreeView()
    {
        try
        {
            InitializeComponent();
        }
        catch (Exception e)
        {
        }
    }

    private void TreeExpanderMouseEnter(object sender, MouseEventArgs e)
    {
        // While StaysOpen is true, clicks outside the popup do not close it; the leave handler
        // resets it so an outside click closes the popup again.
        browserPopup.StaysOpen = true;
    }

    private void TreeExpanderMouseLeave(object sender, MouseEventArgs e)
    {
        browserPopup.StaysOpen = false;
    }

    private void browserExpander_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        var viewModel = DataContext as FamiliesTreeViewModel;
        // Acts only when tagging is open; the tags expander is collapsed too, so its state stays
        // in step with the popup.
        if (browserTagsPopup.IsOpen)
        {
            CloseTagging(viewModel);
            browserTagsExpander.IsExpanded = false;
        }
    }

    private void browserTagsExpander_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        var viewModel = DataContext as FamiliesTreeViewModel;

        // Preview events tunnel down from clicks anywhere inside the expander, so only a click
        // whose source is the Expander itself toggles tagging.
        if (e.Source is Expander)
        {
            if (browserTagsPopup.IsOpen)
            {
                CloseTagging(viewModel);
                return;
            }

            OpenTagging(viewModel);
        }
    }

    private void OpenTagging(FamiliesTreeViewModel viewModel)
    {
        // Tagging state is initialized before IsOpen is set, so the popup shows prepared content.
        viewModel.InitTagging();

        browserTagsPopup.IsOpen = true;
    }

    /// <summary>
    /// Entry point for callers outside the view; it uses whatever DataContext is current.
    /// </summary>
    public void CloseTagging()
    {
        var viewModel = DataContext as FamiliesTreeViewModel;
        CloseTagging(viewModel);
    }

    private void CloseTagging(FamiliesTreeViewModel viewModel)
    {
        browserTagsPopup.IsOpen = false;
        // With no tagging view model, closing only hides the popup; without IsChanged, no call
        // goes back to the view model.
        if (viewModel.FamilyTaggingVm == null) return;

        if (viewModel.FamilyTaggingVm.IsChanged) viewModel.OnTaggingCLose();
    }

    private void BrowserTagsOpened(object sender, EventArgs e)
    {
        Ga4Helper.SendSuccessEventToGa("SmartBrowserTagsOpen", "None");
    }

    private void BrowserFiltersOpened(object sender, EventArgs e)
    {
        Ga4Helper.SendSuccessEventToGa("SmartBrowserFilterOpen", "None");
    }

    /// <summary>
    /// The tree's selected node becomes the view model's node selection, which filters the family
    /// list; nothing else adds to SelectedNodes.
    /// </summary>
    private void BrowserTreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        if (DataContext is not FamiliesTreeViewModel viewModel) return;
        // Clearing first keeps at most one node in the list, and a new value of another type
        // leaves the selection empty.
        viewModel.SelectedNodes.Clear();
        if (e.NewValue is TreeItemViewModel<FilterTree<oFamily>> node) viewModel.SelectedNodes.Add(node);
    }
}
