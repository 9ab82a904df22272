using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EvriTra.Common.Model;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// Picking an ordered list of items from the available ones: add, remove, move up and down.
    /// Items already selected are not offered again.
    /// </summary>
    public class ListViewItemSelectionViewModel<T> : BindableBase
    {
        private DisplayModel<T> _availableItem;
        private DisplayModel<T> _selectedItem;

        public ListViewItemSelectionViewModel(List<DisplayModel<T>> availableItems, List<DisplayModel<T>> selectedItems, bool allowOrdering, string title, Visibility orderingVisibility)
        {
            SelectedItems = new ObservableCollection<DisplayModel<T>>(selectedItems ?? new List<DisplayModel<T>>());
            AvailableItems = new ObservableCollection<DisplayModel<T>>((availableItems ?? new List<DisplayModel<T>>()).Where(a => !SelectedItems.Any(s => s.Id == a.Id)));
            AllowOrdering = allowOrdering;
            Title = title;
            OrderingVisibility = orderingVisibility;
            AddCommand = new RelayCommand(x => Move(AvailableItem, AvailableItems, SelectedItems), x => AvailableItem != null);
            RemoveCommand = new RelayCommand(x => Move(SelectedItem, SelectedItems, AvailableItems), x => SelectedItem != null);
            MoveUpCommand = new RelayCommand(x => Shift(-1), x => AllowOrdering && SelectedItems.IndexOf(SelectedItem) > 0);
            MoveDownCommand = new RelayCommand(x => Shift(1), x => AllowOrdering && SelectedItem != null && SelectedItems.IndexOf(SelectedItem) < SelectedItems.Count - 1);
        }

        public ObservableCollection<DisplayModel<T>> AvailableItems { get; }

        public ObservableCollection<DisplayModel<T>> SelectedItems { get; }

        public bool AllowOrdering { get; }

        public string Title { get; }

        public Visibility OrderingVisibility { get; }

        public DisplayModel<T> AvailableItem
        {
            get => _availableItem;
            set => SetProperty(ref _availableItem, value);
        }

        public DisplayModel<T> SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public ICommand AddCommand { get; }

        public ICommand RemoveCommand { get; }

        public ICommand MoveUpCommand { get; }

        public ICommand MoveDownCommand { get; }

        private static void Move(DisplayModel<T> item, ObservableCollection<DisplayModel<T>> from, ObservableCollection<DisplayModel<T>> to)
        {
            if (item != null && from.Remove(item))
            {
                to.Add(item);
            }
        }

        private void Shift(int by)
        {
            int index = SelectedItems.IndexOf(SelectedItem);
            if (index >= 0 && index + by >= 0 && index + by < SelectedItems.Count)
            {
                SelectedItems.Move(index, index + by);
            }
        }
    }
}
