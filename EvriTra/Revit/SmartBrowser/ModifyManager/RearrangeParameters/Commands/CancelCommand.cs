/*
 * Counterpart of the apply command: it asks the shared view model to close its window, passing
 * false so the result can be told apart from an apply.
 */
using EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels;

namespace EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.Commands
{
    public class CancelCommand : CommandBase
    {
        private DragDropListingViewModel _listViewItemListingViewModel;

        public CancelCommand(DragDropListingViewModel listViewItemListingViewModel)
        {
            _listViewItemListingViewModel = listViewItemListingViewModel;
        }

        public override void Execute(object parameter)
        {
            _listViewItemListingViewModel.CloseWindow(false);
        }
    }
}
