using System.Collections.Generic;
using System.Windows.Input;
using EvriTra.Common.Model;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// A list of items to pick one from; OK closes with the picked one, which it needs.
    /// </summary>
    public class SelectItemViewModel<T> : ViewModelBase
    {
        private DisplayModel<T> _selectedItem;

        public SelectItemViewModel(List<DisplayModel<T>> items, DisplayModel<T> selectedItem = null)
        {
            Items = items ?? new List<DisplayModel<T>>();
            SelectedItem = selectedItem;
            OkCommand = new RelayCommand(x => CloseView(true), x => SelectedItem != null);
            CancelCommand = new RelayCommand(x => CloseView(false));
        }

        public List<DisplayModel<T>> Items { get; }

        public DisplayModel<T> SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }
    }
}
