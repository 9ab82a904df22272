/*
 * Shows a DragDropListingViewModel and ends the dialog with the result it asks for: RequestClose
 * sets DialogResult, which closes the window and makes ShowDialog return true for Apply or false
 * for Cancel. Dragging starts on a mouse move with the left button held and carries the item under
 * the pointer as the drag data. A drop on another item hands both items to the view model and runs
 * its inserted command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ac.Mui;
using EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels;

namespace EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.Views
{
    /// <summary>
    /// The family's parameters listed for rearranging: up and down buttons, or drag an item onto another.
    /// </summary>
    public partial class RearrangeParametersWindow : Window
    {
        private readonly DragDropListingViewModel _viewModel;

        public RearrangeParametersWindow(DragDropListingViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            Title = Localization.GetString("menuItemRearrangeParameter");
            viewModel.RequestClose += apply => DialogResult = apply;
        }

        private void ListView_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // OriginalSource is the element under the pointer; only an element bound to a list
            // item starts a drag, so moving over empty list space does nothing.
            if (e.LeftButton == MouseButtonState.Pressed && (e.OriginalSource as FrameworkElement)?.DataContext is MyFamilyParameter dragged)
            {
                DragDrop.DoDragDrop(listView, dragged, DragDropEffects.Move);
            }
        }

        private void ListView_Drop(object sender, DragEventArgs e)
        {
            // A drop on space with no item as its DataContext, or data that is not a
            // MyFamilyParameter, leaves the list as it was.
            if (e.Data.GetData(typeof(MyFamilyParameter)) is MyFamilyParameter dragged && (e.OriginalSource as FrameworkElement)?.DataContext is MyFamilyParameter target)
            {
                _viewModel.InsertedListViewItemViewModel = dragged;
                _viewModel.TargetListViewItemViewModel = target;
                _viewModel.ListViewItemInsertedCommand.Execute(null);
            }
        }
    }
}
