/*
 * Runs a dialog in which the user orders and checks the configuration fields that are serialized
 * when OK is pressed. The constructor loads the rows from TreeViewFamiliesConfigurationManager
 * into _cofigurationFields, which is both the ListView's ItemsSource and the list that
 * buttonOK_Click saves. The default collection view filters that list through FieldsFilter, so
 * which rows show depends on the filter text and on ShowElementParameters, and a change to either
 * calls Refresh. Reordering, by the up/down buttons or by checking a box, rewrites the backing
 * list in place and then refreshes the view. SetUpDownEnabled then recomputes the button state
 * from the visible positions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Utilities;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class OrganizeBrowserTreeWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Decides whether type-parameter rows pass FieldsFilter; setting it refreshes the view
        /// through OnPropertyChanged.
        /// </summary>
        public bool ShowElementParameters
        {
            get => _showElementParameters;
            set
            {
                _showElementParameters = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Bound state of the move-up button, set by SetUpDownEnabled from the selected row's
        /// visible position.
        /// </summary>
        public bool ButtonUpEnabled
        {
            get => _ButtonUpEnabled;
            set
            {
                _ButtonUpEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Bound state of the move-down button, set by SetUpDownEnabled alongside ButtonUpEnabled.
        /// </summary>
        public bool ButtonDownEnabled
        {
            get => _ButtonDownEnabled;
            set
            {
                _ButtonDownEnabled = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the calling property's name. For ShowElementParameters it
        /// also re-runs the filter and the button state, because the rows shown at each index can
        /// change.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            if (name == nameof(ShowElementParameters))
            {
                // Needs listViewFields.ItemsSource to be set already; InitListViewItems assigns it
                // before the first set of ShowElementParameters.
                CollectionViewSource.GetDefaultView(listViewFields.ItemsSource).Refresh();
                SetUpDownEnabled();
            }
        }

        /// <summary>
        /// Backing list for the ListView and the list that is serialized. Its order is the saved
        /// order, and it also holds rows that the filter hides.
        /// </summary>
        List<TreeViewConfigurationData> _cofigurationFields = new List<TreeViewConfigurationData>();
        private bool _showElementParameters;
        private bool _ButtonUpEnabled;
        private bool _ButtonDownEnabled;

        /// <summary>
        /// oTypesParameters is passed on to be merged with the stored fields. DataContext is the
        /// window itself, so the bool properties above serve as binding sources.
        /// </summary>
        public OrganizeBrowserTreeWindow(List<string> oTypesParameters)
        {
            InitializeComponent();
            InitListViewItems(oTypesParameters);
            this.DataContext = this;
        }

        private void InitListViewItems(List<string> oTypesParameters)
        {
            _cofigurationFields = TreeViewFamiliesConfigurationManager.GetFieldsAndCombineWithTypeParameterNames(oTypesParameters);
            listViewFields.ItemsSource = _cofigurationFields;
            (CollectionViewSource.GetDefaultView(listViewFields.ItemsSource) as CollectionView).Filter = FieldsFilter;
            // The dialog opens with type-parameter rows visible when at least one of them is
            // already checked, so a saved selection is not hidden.
            if (_cofigurationFields.Any(x => x.IsTypeParameter && x.FilterFieldSelected)) ShowElementParameters = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Saves every row, checked or not, in the current list order. If this throws, the
                // catch below still closes the dialog with DialogResult true.
                TreeViewFamiliesConfigurationManager.SerializeList(CollectSelctedItems());

                this.DialogResult = true;
                Close();
            }
            catch (Exception)
            {
                this.DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Reads the backing list, so the result follows the list order and holds every row,
        /// including rows hidden by FieldsFilter, checked or not.
        /// </summary>
        private List<TreeViewConfigurationData> CollectSelctedItems()
        {
            List<TreeViewConfigurationData> lst = new List<TreeViewConfigurationData>();

            foreach (object o in _cofigurationFields)
            {
                if (o is TreeViewConfigurationData o1)
                {
                    lst.Add(o1);
                }
            }

            return lst;
        }

        private void textBoxFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // List<T> raises no change notifications, so the view is refreshed to make
            // FieldsFilter run again on the new text.
            CollectionViewSource.GetDefaultView(listViewFields.ItemsSource).Refresh();
        }

        /// <summary>
        /// Keeps a row that is not a type parameter, or one that is when ShowElementParameters is
        /// true. With filter text, its Name must also contain that text, ignoring case: "wid" keeps
        /// "Width" but not "Height".
        /// </summary>
        private bool FieldsFilter(object item)
        {
            TreeViewConfigurationData l = item as TreeViewConfigurationData;
            if (string.IsNullOrEmpty(textBoxFilter.Text))
            {
                return !l.IsTypeParameter || (l.IsTypeParameter == ShowElementParameters);
            }
            else
            {
                return (l.Name.IndexOf(textBoxFilter.Text, StringComparison.OrdinalIgnoreCase) >= 0) &&
                    (!l.IsTypeParameter || (l.IsTypeParameter == ShowElementParameters));
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        private void buttonMoveUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moving runs only with an empty filter text. Then the visible rows differ from
                // the backing list only by hidden type-parameter rows.
                if (string.IsNullOrEmpty(textBoxFilter.Text))
                {
                    // Determine the index of the selected item
                    int iIndex = listViewFields.SelectedIndex;

                    // Check if the selected item can still be moved up
                    if (iIndex > 0)
                    {
                        // Get the selected item
                        TreeViewConfigurationData currentItem = listViewFields.SelectedItem as TreeViewConfigurationData;

                        // SelectedIndex counts visible rows, but the move happens in the backing
                        // list, so the neighbour is found in the view and then looked up in the
                        // list.
                        if (currentItem != null && _cofigurationFields.IndexOf(currentItem) > 0)
                        {
                            // Get the item above the selected one
                            TreeViewConfigurationData itemAbove = listViewFields.Items[iIndex - 1] as TreeViewConfigurationData;
                            int newIndex = _cofigurationFields.IndexOf(itemAbove);
                            // Remove the selected item from its current position
                            _cofigurationFields.Remove(currentItem);

                            // Insert the selected item at the position of the item above
                            _cofigurationFields.Insert(newIndex, currentItem);

                            // Reassigns the same list; the Refresh below is what makes the view
                            // show the new order.
                            listViewFields.ItemsSource = _cofigurationFields;

                            // Refresh the ListView to reflect the changes
                            CollectionViewSource.GetDefaultView(listViewFields.ItemsSource).Refresh();

                            // Update the SelectedIndex to point to the new position of the selected item
                            listViewFields.SelectedIndex = iIndex - 1;
                            SetUpDownEnabled();
                        }
                    }
                }
            }
            catch { }
        }

        private void buttonMoveDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(textBoxFilter.Text))
                {
                    // Determine the index of the selected item
                    int iIndex = listViewFields.SelectedIndex;

                    // Check if the selected item can still be moved down
                    if (iIndex + 1 < listViewFields.Items.Count)
                    {
                        // Get the selected item
                        TreeViewConfigurationData currentItem = listViewFields.SelectedItem as TreeViewConfigurationData;

                        if (currentItem != null && _cofigurationFields.IndexOf(currentItem) + 1 < _cofigurationFields.Count)
                        {
                            // Get the item below the selected one
                            TreeViewConfigurationData itemBelow = listViewFields.Items[iIndex + 1] as TreeViewConfigurationData;
                            // The item below lies after currentItem, so removing currentItem
                            // shifts it down one place, and inserting at its old index puts
                            // currentItem just after it. Example: list [A, T, B] with T hidden and
                            // A selected gives newIndex 2. Removal gives [T, B], and insertion
                            // gives [T, B, A].
                            int newIndex = _cofigurationFields.IndexOf(itemBelow);
                            // Remove the selected item from its current position
                            _cofigurationFields.Remove(currentItem);

                            // Insert the selected item at the position of the item below
                            _cofigurationFields.Insert(newIndex, currentItem);

                            listViewFields.ItemsSource = _cofigurationFields;

                            // Refresh the ListView to reflect the changes
                            CollectionViewSource.GetDefaultView(listViewFields.ItemsSource).Refresh();

                            // Update the SelectedIndex to point to the new position of the selected item
                            listViewFields.SelectedIndex = iIndex + 1;
                            SetUpDownEnabled();
                        }
                    }
                }
            }
            catch { }
        }

        private void listViewFields_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetUpDownEnabled();
        }

        /// <summary>
        /// Both buttons are off while there is filter text or no selection. Otherwise up is off on
        /// the first visible row and down on the last, with positions taken from the view.
        /// </summary>
        private void SetUpDownEnabled()
        {
            if (!string.IsNullOrEmpty(textBoxFilter.Text))
            {
                ButtonUpEnabled = false;
                ButtonDownEnabled = false;
            }
            else
            {
                ButtonUpEnabled = true;
                ButtonDownEnabled = true;
                if (listViewFields.SelectedItems.Count == 0)
                {
                    ButtonUpEnabled = false;
                    ButtonDownEnabled = false;
                    return;
                }

                int iIndex = listViewFields.SelectedIndex;
                if (iIndex == 0) ButtonUpEnabled = false;
                if (iIndex == listViewFields.Items.Count - 1) ButtonDownEnabled = false;
            }
        }

        /// <summary>
        /// Checking also moves the selection to the end of the checked group; unchecking only
        /// reorders.
        /// </summary>
        private void CheckBoxField_Checked(object sender, RoutedEventArgs e)
        {
            SortListFields(true);
        }

        private void CheckBoxField_Unchecked(object sender, RoutedEventArgs e)
        {
            SortListFields(false);
        }

        /// <summary>
        /// Performs a stable partition: checked rows come first, then unchecked rows, and each
        /// group keeps its relative order. Example: [A checked, B, C checked, D] becomes [A, C, B,
        /// D]. When no row is checked, the list is left unchanged.
        /// </summary>
        private void SortListFields(bool setSelectedLast)
        {
            try
            {
                if (_cofigurationFields.Any(f => f.FilterFieldSelected))
                {
                    List<TreeViewConfigurationData> selectedList = new List<TreeViewConfigurationData>();
                    List<TreeViewConfigurationData> notSelectedList = new List<TreeViewConfigurationData>();
                    foreach (TreeViewConfigurationData it in _cofigurationFields)
                    {
                        if (it.FilterFieldSelected) selectedList.Add(it);
                        else notSelectedList.Add(it);
                    }

                    _cofigurationFields.Clear();
                    _cofigurationFields.AddRange(selectedList);
                    if (!CollectionUtils.IsNullOrEmptyIList(notSelectedList))
                    {
                        _cofigurationFields.AddRange(notSelectedList);
                    }
                    listViewFields.ItemsSource = _cofigurationFields;
                    CollectionViewSource.GetDefaultView(listViewFields.ItemsSource).Refresh();

                    if (setSelectedLast)
                    {
                        // After a check, selects the list index of the last checked row, 1 in the
                        // example above, and scrolls it into view.
                        listViewFields.SelectedIndex = _cofigurationFields.FindLastIndex(f => f.FilterFieldSelected);
                        listViewFields.ScrollIntoView(listViewFields.SelectedItem);
                    }
                    SetUpDownEnabled();
                }
            }
            catch { }
        }
    }
}
