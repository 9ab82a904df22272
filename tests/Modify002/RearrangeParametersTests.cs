/*
 * Tests the parameter rearranging view model. Up and down moves shift the selected parameter by
 * one place and do nothing at the ends of the list. A drag places the inserted item at the
 * target's index. Apply and Cancel raise RequestClose with true and false.
 */
using System.Linq;
using EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Modify002
{
    /// <summary>
    /// The family editor's parameter rearranging: the list's moves and its close with or without applying.
    /// </summary>
    public class RearrangeParametersTests
    {
        /// <summary>
        /// Each parameter carries only a Name, which is all the moves and the order check use.
        /// </summary>
        private static DragDropListingViewModel Listing(params string[] names)
        {
            return new DragDropListingViewModel(names.Select(n => new ParameterData { Name = n }));
        }

        private static string[] Order(DragDropListingViewModel viewModel)
        {
            return viewModel.FamilyParameters.Select(p => p.Name).ToArray();
        }

        [Fact]
        public void Moves_PutTheSelectedParameterUpOrDown_AndTheDraggedOneWhereItIsDropped()
        {
            DragDropListingViewModel viewModel = Listing("A", "B", "C", "D");
            // C, at index 2, is selected.
            viewModel.FamilyParameters[2].IsSelected = true;

            // Moving up swaps C with B above it.
            viewModel.MoveUpCommand.Execute(null);
            Assert.Equal(new[] { "A", "C", "B", "D" }, Order(viewModel));

            viewModel.MoveDownCommand.Execute(null);
            // From A C B D, the first move gives A B C D and the second gives A B D C.
            viewModel.MoveDownCommand.Execute(null);
            Assert.Equal(new[] { "A", "B", "D", "C" }, Order(viewModel));

            // Dropping C, at index 3, onto A, at index 0, puts C at index 0 and shifts the rest
            // down.
            viewModel.InsertedListViewItemViewModel = viewModel.FamilyParameters[3];
            viewModel.TargetListViewItemViewModel = viewModel.FamilyParameters[0];
            viewModel.ListViewItemInsertedCommand.Execute(null);
            Assert.Equal(new[] { "C", "A", "B", "D" }, Order(viewModel));
        }

        [Fact]
        public void Moves_AtTheEndsOfTheList_ChangeNothing()
        {
            DragDropListingViewModel viewModel = Listing("A", "B");
            viewModel.FamilyParameters[0].IsSelected = true;
            // Moving up the first item and moving down the last item leave the order as it was.
            viewModel.MoveUpCommand.Execute(null);
            viewModel.FamilyParameters[0].IsSelected = false;
            viewModel.FamilyParameters[1].IsSelected = true;
            viewModel.MoveDownCommand.Execute(null);

            Assert.Equal(new[] { "A", "B" }, Order(viewModel));
        }

        [Fact]
        public void ApplyAndCancel_CloseWithAndWithoutTheNewOrder()
        {
            DragDropListingViewModel viewModel = Listing("A");
            bool? closedWith = null;
            // The flag keeps the value of the last RequestClose, so each assert checks the command
            // just run.
            viewModel.RequestClose += apply => closedWith = apply;

            viewModel.ApplyCommand.Execute(null);
            Assert.True(closedWith);
            viewModel.CancelCommand.Execute(null);
            Assert.False(closedWith);
        }
    }
}
