using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.Commands;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels
{
    /// <summary>
    /// The family's parameters in their order, moved up, down or dragged onto another item; Apply
    /// closes with true, Cancel with false.
    /// </summary>
    public class DragDropListingViewModel
    {
        public DragDropListingViewModel(IEnumerable<ParameterData> parameters)
        {
            FamilyParameters = new ObservableCollection<MyFamilyParameter>(parameters.Select(p => new MyFamilyParameter(p)));
            MoveUpCommand = new MoveUpCommand(this);
            MoveDownCommand = new MoveDownCommand(this);
            ListViewItemInsertedCommand = new ListViewItemInsertedCommand(this);
            ApplyCommand = new ApplyCommand(this);
            CancelCommand = new CancelCommand(this);
        }

        /// <summary>
        /// Raised by Apply (true) and Cancel (false); the window closes with that result.
        /// </summary>
        public event Action<bool> RequestClose;

        public ObservableCollection<MyFamilyParameter> FamilyParameters { get; }

        /// <summary>
        /// The dragged item and the item it is dropped on, set by the view before the inserted command runs.
        /// </summary>
        public MyFamilyParameter InsertedListViewItemViewModel { get; set; }

        public MyFamilyParameter TargetListViewItemViewModel { get; set; }

        public ICommand MoveUpCommand { get; }

        public ICommand MoveDownCommand { get; }

        public ICommand ListViewItemInsertedCommand { get; }

        public ICommand ApplyCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// Puts the inserted item where the target item stands.
        /// </summary>
        public void InsertListViewItem(MyFamilyParameter inserted, MyFamilyParameter target)
        {
            if (inserted == null || target == null || inserted == target)
            {
                return;
            }
            int targetIndex = FamilyParameters.IndexOf(target);
            FamilyParameters.Remove(inserted);
            FamilyParameters.Insert(targetIndex, inserted);
        }

        public void CloseWindow(bool apply)
        {
            RequestClose?.Invoke(apply);
        }
    }
}
