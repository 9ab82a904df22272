/*
 * Lets the user pick a browser's grouping in two checkable lists. Initialize fills the group list
 * from the filter and the field list from the saved choice. After that, checking or unchecking a
 * group adds or removes fields through RefreshFieldData. The move buttons reorder the selected
 * field, and GetSelected reads back the checked groups and the checked fields in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EvriTra.Revit.Extentions.Common.Controls.DataSerializations;

namespace EvriTra.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Picks the grouping of a browser: the groups (top list) decide which fields are offered, the
    /// checked fields (bottom list, in their order) become the tree levels.
    /// </summary>
    public class ElementFilterControlModify2 : UserControl
    {
        protected ElementFilter _filter;
        /// <summary>
        /// The choice passed to Initialize; it decides whether a field is checked when it is added,
        /// even after the user has changed checks.
        /// </summary>
        protected ElementFilterSelected _filterSelected;
        protected bool _isLoaded;

        public ListView listViewGroups;
        public ListView listViewFields;
        public Button buttonMoveUp;
        public Button buttonMoveDown;

        public ElementFilterControlModify2()
        {
            listViewGroups = new ListView { View = View.List, CheckBoxes = true, Dock = DockStyle.Top, Height = 80, Name = "listViewGroups" };
            listViewFields = new ListView { View = View.List, CheckBoxes = true, Dock = DockStyle.Fill, Name = "listViewFields", MultiSelect = false };
            buttonMoveUp = new Button { Text = Ac.Mui.Localization.GetString("buttonMoveUp"), AutoSize = true, Name = "buttonMoveUp" };
            buttonMoveDown = new Button { Text = Ac.Mui.Localization.GetString("buttonMoveDown"), AutoSize = true, Name = "buttonMoveDown" };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(buttonMoveUp);
            buttons.Controls.Add(buttonMoveDown);
            Controls.Add(listViewFields);
            Controls.Add(buttons);
            Controls.Add(listViewGroups);

            listViewFields.ItemCheck += (s, e) => listViewFields_ItemCheck(s, e);
            listViewFields.ItemSelectionChanged += (s, e) => listViewFields_ItemSelectionChanged(s, e);
            listViewGroups.ItemChecked += (s, e) => listViewGroups_ItemChecked(s, e);
            buttonMoveUp.Click += (s, e) => MoveSelectedField(-1);
            buttonMoveDown.Click += (s, e) => MoveSelectedField(1);
            // No field is selected yet, so both move buttons start disabled.
            SetMoveButtons();
        }

        /// <summary>
        /// Fills both lists from the filter and the saved choice.
        /// </summary>
        public void Initialize(ElementFilter filter, ElementFilterSelected filterSelected)
        {
            // Cleared first so that ItemChecked events raised while the lists are refilled do not
            // run RefreshFieldData; it is set back to true only at the end.
            _isLoaded = false;
            _filter = filter;
            // A null choice means nothing was saved, so no group or field starts checked.
            _filterSelected = filterSelected ?? new ElementFilterSelected();
            listViewGroups.Items.Clear();
            listViewFields.Items.Clear();
            foreach (Group group in filter.Groups)
            {
                ListViewItem item = new ListViewItem(Caption(group.mlCode, group.Name)) { Tag = group.Name, Name = group.Name };
                item.Checked = _filterSelected.Groups.Contains(group.Name);
                listViewGroups.Items.Add(item);
            }
            // The checked fields keep their saved order at the top.
            foreach (string name in _filterSelected.Fields)
            {
                // Names the filter no longer knows are dropped, and a name saved twice is added
                // once.
                Field field = filter.GetField(name);
                if (field != null && !ContainsField(name))
                {
                    AddNewField(field, true);
                }
            }
            // The remaining fields of the saved groups follow, unchecked. Example: saved fields B,
            // A and a saved group offering A, B, C give the list B and A checked, then C
            // unchecked.
            FillFieldsListView(filter, _filterSelected);
            _isLoaded = true;
        }

        private static string Caption(string mlCode, string name)
        {
            // Without a caption key the field or group name itself is shown.
            return string.IsNullOrEmpty(mlCode) ? name : Ac.Mui.Localization.GetString(mlCode, name);
        }

        /// <summary>
        /// The choice shown: the checked groups and the checked fields in list order.
        /// </summary>
        public ElementFilterSelected GetSelected()
        {
            // The configuration name is carried over from the choice given to Initialize, and it
            // is null if Initialize has not run.
            ElementFilterSelected selected = new ElementFilterSelected { ConfigurationName = _filterSelected?.ConfigurationName };
            selected.Groups = listViewGroups.Items.Cast<ListViewItem>().Where(x => x.Checked).Select(x => (string)x.Tag).ToList();
            // Tags hold field names and list order is kept, so moving a field changes its level in
            // the saved grouping.
            selected.Fields = listViewFields.Items.Cast<ListViewItem>().Where(x => x.Checked).Select(x => (string)x.Tag).ToList();
            return selected;
        }

        public void AddNewField(Field field, bool isChecked)
        {
            if (field == null)
            {
                return;
            }
            // Tag and Name hold the field name, which ContainsField and GetSelected read; the text
            // is only the caption.
            ListViewItem item = new ListViewItem(Caption(field.mlCode, field.Name)) { Tag = field.Name, Name = field.Name, Checked = isChecked };
            listViewFields.Items.Add(item);
        }

        public bool ContainsField(string name)
        {
            return listViewFields.Items.Cast<ListViewItem>().Any(x => (string)x.Tag == name);
        }

        /// <summary>
        /// A group checked adds its fields; a group unchecked removes the fields no checked group offers.
        /// </summary>
        public void RefreshFieldData(ListViewItem groupItem)
        {
            string groupName = groupItem.Tag as string;
            if (groupItem.Checked)
            {
                foreach (Field field in _filter.Fields.Where(x => x.GroupCollection.Contains(groupName)))
                {
                    // AddFieldEPP2 skips fields already listed, so a field offered by two checked
                    // groups appears once.
                    AddFieldEPP2(field);
                }
            }
            else
            {
                List<string> checkedGroups = listViewGroups.Items.Cast<ListViewItem>().Where(x => x.Checked).Select(x => (string)x.Tag).ToList();
                // Iterates a copy because items are removed inside the loop.
                foreach (ListViewItem item in listViewFields.Items.Cast<ListViewItem>().ToList())
                {
                    Field field = _filter.GetField((string)item.Tag);
                    // A field stays while any checked group still offers it, and a name the filter
                    // does not know is kept. Example: a field in G1 and G2 survives unchecking G1
                    // while G2 is still checked.
                    if (field != null && !field.GroupCollection.Any(checkedGroups.Contains))
                    {
                        listViewFields.Items.Remove(item);
                    }
                }
            }
        }

        public void SetMoveButtons()
        {
            // Index -1 when nothing is selected, which disables both buttons. With three items and
            // the last one selected, index 2 enables Up only.
            int index = listViewFields.SelectedIndices.Count > 0 ? listViewFields.SelectedIndices[0] : -1;
            buttonMoveUp.Enabled = index > 0;
            buttonMoveDown.Enabled = index >= 0 && index < listViewFields.Items.Count - 1;
        }

        private void MoveSelectedField(int step)
        {
            if (listViewFields.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = listViewFields.SelectedItems[0];
            // step is -1 for Up and 1 for Down, and the target is computed before removal.
            // Example: moving index 0 down gives 1, so after removal the item is reinserted after
            // the former second item.
            int index = item.Index + step;
            if (index < 0 || index >= listViewFields.Items.Count)
            {
                return;
            }
            bool wasLoaded = _isLoaded;
            // Cleared around the remove and insert so that handlers checking _isLoaded, overrides
            // included, do not treat the move as a user change. The earlier value is restored
            // afterwards rather than forced to true.
            _isLoaded = false;
            listViewFields.Items.Remove(item);
            listViewFields.Items.Insert(index, item);
            item.Selected = true;
            _isLoaded = wasLoaded;
            SetMoveButtons();
        }

        public virtual void listViewFields_ItemCheck(object sender, ItemCheckEventArgs e)
        {
        }

        public virtual void listViewFields_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            SetMoveButtons();
        }

        public virtual void listViewGroups_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (_isLoaded)
            {
                RefreshFieldData(e.Item);
            }
        }

        /// <summary>
        /// Adds the fields of the selected groups.
        /// </summary>
        public virtual void FillFieldsListView(ElementFilter filter, ElementFilterSelected filterSelected)
        {
            // Takes the fields offered by any saved group, in the filter's order.
            foreach (Field field in filter.Fields.Where(x => x.GroupCollection.Any(filterSelected.Groups.Contains)))
            {
                AddFieldEPP2(field);
            }
        }

        public virtual void AddFieldEPP2(Field field)
        {
            if (!ContainsField(field.Name))
            {
                // A field is checked only if the choice given to Initialize names it; the list's
                // current checks are not consulted.
                AddNewField(field, _filterSelected.Fields.Contains(field.Name));
            }
        }
    }
}
