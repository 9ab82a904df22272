/*
 * Command behind the dialog's apply button: it calls the shared view model's CloseWindow with
 * true, while the cancel command makes the same call with false.
 */
using EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels;

namespace EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.Commands
{
    public class ApplyCommand : CommandBase
    {
        private DragDropListingViewModel _listViewItemListingViewModel;

        public ApplyCommand(DragDropListingViewModel listViewItemListingViewModel)
        {
            _listViewItemListingViewModel = listViewItemListingViewModel;
        }

        public override void Execute(object parameter)
        {
            _listViewItemListingViewModel.CloseWindow(true);
        }
    }
}
