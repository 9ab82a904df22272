/*
 * Performs a drag-and-drop move by handing the view model the dragged and target items it already
 * holds.
 */
using EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels;

namespace EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.Commands
{
    public class ListViewItemInsertedCommand : CommandBase
    {
        private readonly DragDropListingViewModel _viewModel;

        public ListViewItemInsertedCommand(DragDropListingViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public override void Execute(object parameter)
        {
            // The command parameter is ignored, so both properties must be set on the view model
            // before Execute runs.
            _viewModel.InsertListViewItem(_viewModel.InsertedListViewItemViewModel,
                _viewModel.TargetListViewItemViewModel);
        }
    }
}
