/*
 * Customizes the field and group check lists of the filter editor so that a checked field remains
 * after an uncheck. Unchecking the last checked field falls back to the Category field, and the
 * Common group cannot be unchecked. FillFieldsListView fills the field list with Path and Category
 * first, then the rest of Common, then the Selected Parameters fields, and AddFieldEPP2 adds each
 * one according to the saved selection. These check rules apply only while _isLoaded is true.
 */
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.Extentions.Common.Controls.DataSerializations;
using System;
using System.Linq;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public class SB_ElementFilterControl : ElementFilterControlModify2
    {
        public override void listViewFields_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                // When user selects on Checkbox - Do not select the item
                foreach (ListViewItem selItem in listViewFields.SelectedItems)
                {
                    selItem.Selected = false;
                }

                // CurrentValue is the state before the click, so Unchecked here means the item is
                // being checked. The item is then selected, which moves the highlight to it.
                if (e.CurrentValue == CheckState.Unchecked &&
                    _isLoaded)
                {
                    listViewFields.Items[e.Index].Selected = true;
                }
                else
                {
                    if (_isLoaded)
                    {
                        string itemTagString = listViewFields.Items[e.Index].Tag as string;
                        if (!string.IsNullOrWhiteSpace(itemTagString))
                        {
                            // During ItemCheck, CheckedItems still holds the old state, so a count
                            // of 1 while unchecking means this item is the only checked one. For
                            // Category the uncheck is cancelled. For any other field Category is
                            // checked instead: unchecking Family when only Family is checked
                            // leaves Category checked.
                            if (itemTagString == "Category")
                            {
                                if (e.NewValue == CheckState.Unchecked &&
                                    listViewFields.CheckedItems.Count == 1)
                                {
                                    e.NewValue = CheckState.Checked;
                                }
                            }
                            else
                            {
                                if (listViewFields.CheckedItems.Count == 1 &&
                                    e.NewValue == CheckState.Unchecked)
                                {
                                    ListViewItem categoryItem = null;
                                    // If several items carry the Category tag, the last one found
                                    // is used.
                                    foreach (ListViewItem item in listViewFields.Items)
                                    {
                                        string itemTag = item.Tag as string;
                                        if (!string.IsNullOrWhiteSpace(itemTag) &&
                                            itemTag == "Category")
                                        {
                                            categoryItem = item;
                                        }
                                    }

                                    if (categoryItem != null)
                                    {
                                        listViewFields.Items[listViewFields.Items.IndexOf(categoryItem)].Checked = true;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// Only refreshes the move buttons for the new selection.
        /// </summary>
        public override void listViewFields_ItemSelectionChanged(object sender,
                                                                 ListViewItemSelectionChangedEventArgs e)
        {
            base.SetMoveButtons();
        }


        public override void listViewGroups_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            try
            {
                // The Common group is pinned: an attempt to uncheck it is reversed, and no field
                // refresh happens.
                if (_isLoaded)
                {
                    string tag = e.Item.Tag as string;
                    if (!string.IsNullOrWhiteSpace(tag) &&
                        tag == "Common")
                    {
                        if (!e.Item.Checked)
                        {
                            e.Item.Checked = true;
                        }

                        return;
                    }

                    // After the group change updates the field list, a list left with no checked
                    // field gets Category checked.
                    RefreshFieldData(e.Item);

                    if (listViewFields.CheckedItems.Count == 0)
                    {
                        ListViewItem categoryItem = null;
                        foreach (ListViewItem item in listViewFields.Items)
                        {
                            string itemTag = item.Tag as string;
                            if (!string.IsNullOrWhiteSpace(itemTag) &&
                                itemTag == "Category")
                            {
                                categoryItem = item;
                            }
                        }

                        if (categoryItem != null)
                        {
                            listViewFields.Items[listViewFields.Items.IndexOf(categoryItem)].Checked = true;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Requires filterSelected with a non-null Groups list. When neither group is selected,
        /// nothing is added.
        /// </summary>
        public override void FillFieldsListView(ElementFilter filter,
                                                ElementFilterSelected filterSelected)
        {
            if (filterSelected.Groups.Any(x => x == "Common"))
            {
                Field fieldPath = filter.GetField("Path");
                Field fieldCategory = filter.GetField("Category");

                // Add Common firsmost - For grouping elements ofr EPP
                AddFieldEPP2(fieldPath);
                AddFieldEPP2(fieldCategory);

                if (filterSelected.Groups.Any(x => x == "Common"))
                {
                    foreach (Field fld in filter.Fields)
                    {
                        if (fld.GroupCollection.Any(x => x == "Common"))
                        {
                            if (fld.Name != "Path" ||
                                fld.Name != "Category")
                            {
                                AddFieldEPP2(fld);
                            }
                        }
                    }
                }

                // Selected Parameters fields are added after all Common fields.
                if (filterSelected.Groups.Any(x => x == "Selected Parameters"))
                {
                    // Add Selected Parameters fields
                    foreach (Field fld in filter.Fields)
                    {
                        if (fld.GroupCollection.Any(x => x == "Selected Parameters"))
                        {
                            AddFieldEPP2(fld);
                        }
                    }
                }
            }
            else if (filterSelected.Groups.Any(x => x == "Selected Parameters"))
            {
                // Add Selected Parameters fields
                foreach (Field fld in filter.Fields)
                {
                    if (fld.GroupCollection.Any(x => x == "Selected Parameters"))
                    {
                        AddFieldEPP2(fld);
                    }
                }
            }
        }

        /// <summary>
        /// A field that appears in the saved selection (_filterSelected.Fields) and is not yet
        /// listed is added with true; the second test adds a field that is still missing with
        /// false.
        /// </summary>
        public override void AddFieldEPP2(Field field)
        {
            if (_filterSelected.Fields.Any(x => x == field.Name)
                && !ContainsField(field.Name))
            {
                AddNewField(field, true);
            }
            if (!ContainsField(field.Name))
            {
                AddNewField(field, false);
            }
        }
    }
}
