/*
 * Moves the first selected parameter one step down by pairing it with its successor. It passes
 * both to InsertListViewItem in the same dragged-then-target order the drop command uses.
 */
using EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels;

namespace EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.Commands
{
    public class MoveDownCommand : CommandBase
    {
        private DragDropListingViewModel _listViewItemListingViewModel;

        public MoveDownCommand(DragDropListingViewModel listViewItemListingViewModel)
        {
            _listViewItemListingViewModel = listViewItemListingViewModel;
        }

        public override void Execute(object parameter)
        {
            MyFamilyParameter prevoiusViewModel = null;
            foreach (var viewModel in _listViewItemListingViewModel.FamilyParameters)
            {
                // The first item has no predecessor to test, so it only seeds the pair.
                if (prevoiusViewModel == null)
                {
                    prevoiusViewModel = viewModel;
                    continue;
                }

                // Example: for A, B, C with B selected, the test fails at B and succeeds at C,
                // giving Insert(B, C). A selected last item has no successor, so nothing moves.
                if (prevoiusViewModel.IsSelected)
                {
                    _listViewItemListingViewModel.InsertListViewItem(prevoiusViewModel, viewModel);
                    // Returning here stops any later selected items from moving in the same click.
                    return;
                }
                prevoiusViewModel = viewModel;
            }
        }
    }
}
