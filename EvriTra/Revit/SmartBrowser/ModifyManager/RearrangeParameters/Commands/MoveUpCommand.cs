/*
 * Moves the first selected parameter one step up by passing its predecessor and the item itself to
 * InsertListViewItem. The predecessor goes in the inserted slot and the selected item in the
 * target slot.
 */
using EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels;

namespace EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.Commands
{
    public class MoveUpCommand : CommandBase
    {
        private DragDropListingViewModel _listViewItemListingViewModel;

        public MoveUpCommand(DragDropListingViewModel listViewItemListingViewModel)
        {
            _listViewItemListingViewModel = listViewItemListingViewModel;
        }

        public override void Execute(object parameter)
        {
            MyFamilyParameter prevoiusViewModel = null;
            foreach (var viewModel in _listViewItemListingViewModel.FamilyParameters)
            {
                // The first item is never tested, so selecting it leaves the list unchanged.
                if (prevoiusViewModel == null)
                {
                    prevoiusViewModel = viewModel;
                    continue;
                }

                // Example: for A, B, C with C selected, previous is B here, so the call is
                // Insert(B, C). Only the first match acts.
                if(viewModel.IsSelected)
                {
                    _listViewItemListingViewModel.InsertListViewItem(prevoiusViewModel, viewModel);
                    return;
                }
                prevoiusViewModel = viewModel;
            }
        }
    }
}
