/*
 * Adds the grid's extra context-menu commands and handles the one that changes the category of
 * selected families. AddNewMenuItems creates each command, stores it in a field of the partial
 * class, wires its Click handler and inserts it into cmGrid's item list around the first
 * separator, in groups split by new separators. menuItemModifyCategory_Click reads the selected
 * cells as family paths, asks for a single category and updates each matching entry in
 * UserFamilies. It then refreshes the grid rows for that family, adds one line per change to a
 * modification description and reinitialises the browser data with it. Most handlers wired here
 * live in other parts of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;

using EvriTra.Utilities;
using EvriTra.SmartBrowser.Common;
using EvriTra.Revit.Extentions.Common.Controls;
using Ac.Mui;
using Ac.Revit.Menu;
using Ac.Products;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.Extentions;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.Extensions;
using System.Drawing;
using EvriTra.Common;
using Ac.Gui;
using EvriTra.CommonControls;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Mui;
using EvriTra.DataAnalytics;
using GoogleAnalytics = EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.Revit.SmartBrowser.Common;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class SB_BidBrowser2 : BidBrowserModify2
    {
        /// <summary>
        /// Builds the extra menu commands in a fixed order, keeping a running insert position so
        /// each command lands right after the one before it. It is meant to run against a populated
        /// cmGrid; with no separator at position 1 or later, the first Insert receives a position
        /// below zero and throws, and the catch ends the method with nothing added.
        /// </summary>
        private void AddNewMenuItems()
        {
            // Without the grid's context menu there is nowhere to insert, so every command field
            // is left unassigned.
            if (cmGrid == null)
            {
                return;
            }

            try
            {
                // Every insert position below counts from this index, and all new items go in
                // ahead of the separator found here.
                int index = GuiControlUtils.GetFirstMenuSeparatorIndex(cmGrid.Items);

                // Every command follows the same pattern: create it, name it, give it a fixed 203
                // by 22 size and localized text, attach its handler, then insert it at the running
                // index.
                this.menuItemCopyValue = new ToolStripMenuItem();
                this.menuItemCopyValue.Name = "menuItemCopyValue";
                this.menuItemCopyValue.Size = new Size(203, 22);
                this.menuItemCopyValue.Text = Localization.GetString("menuItemCopyValue");
                this.menuItemCopyValue.Click += new EventHandler(this.menuItemCopyValue_Click);
                // This insert goes one slot before the separator and leaves index unchanged, so
                // the original item that stood before the separator moves up to index and each
                // later insert lands ahead of it. Worked example: items A, B, C, separator with
                // index 3 gives A, B, CopyValue, C; AddClassification then goes in at 3, before C,
                // and C stays last before the original separator once all items are in.
                this.cmGrid.Items.Insert(index - 1, menuItemCopyValue);

                // Uses a literal caption instead of a localized string and a 209-pixel width,
                // unlike the other commands.
                this.menuItemAddClassification = new ToolStripMenuItem();
                this.menuItemAddClassification.Name = "menuItemAddClassification";
                this.menuItemAddClassification.Size = new Size(209, 22);
                this.menuItemAddClassification.Text = "Add Classification";
                this.menuItemAddClassification.Click += new EventHandler(this.menuItemAddClassification_Click);
                // From here on, each insert uses index++ so the next item lands directly after
                // this one.
                this.cmGrid.Items.Insert(index++, menuItemAddClassification);

                // Separators mark group boundaries: copy and classification, family commands,
                // subcategories, type commands, sorting, parameter commands, replace and convert,
                // formulas, tooltip, lock.
                this.cmGrid.Items.Insert(index++, new ToolStripSeparator());

                this.menuItemRenameFamilyName = new ToolStripMenuItem();
                this.menuItemRenameFamilyName.Name = "menuItemRenameFamilyName";
                this.menuItemRenameFamilyName.Size = new Size(203, 22);
                this.menuItemRenameFamilyName.Text = Localization.GetString("menuItemRenameFamilyName");
                this.menuItemRenameFamilyName.Click += new EventHandler(this.menuItemRenameFamilyName_Click);
                this.cmGrid.Items.Insert(index++, menuItemRenameFamilyName);

                this.menuItemModifyCategory = new ToolStripMenuItem();
                this.menuItemModifyCategory.Name = "menuItemModifyCategory";
                this.menuItemModifyCategory.Size = new Size(203, 22);
                this.menuItemModifyCategory.Text = Localization.GetString("menuItemModifyCategory");
                this.menuItemModifyCategory.Click += new EventHandler(this.menuItemModifyCategory_Click);
                this.cmGrid.Items.Insert(index++, menuItemModifyCategory);

                this.menuItemDeleteFamily = new ToolStripMenuItem();
                this.menuItemDeleteFamily.Name = "menuItemDeleteFamily";
                this.menuItemDeleteFamily.Size = new Size(203, 22);
                this.menuItemDeleteFamily.Text = Localization.GetString("menuItemDeleteFamily");
                this.menuItemDeleteFamily.Click += new EventHandler(this.menuItemDeleteFamily_Click);
                this.cmGrid.Items.Insert(index++, menuItemDeleteFamily);

                this.cmGrid.Items.Insert(index++, new ToolStripSeparator());

                // Sub-category command sits in its own group between separators.
                this.menuItemAddSubCategories = new ToolStripMenuItem();
                this.menuItemAddSubCategories.Name = "menuItemAddSubCategories";
                this.menuItemAddSubCategories.Size = new Size(203, 22);
                this.menuItemAddSubCategories.Text = Localization.GetString("menuItemAddSubCategories");
                this.menuItemAddSubCategories.Click += new EventHandler(this.menuItemAddSubCategories_Click);
                this.cmGrid.Items.Insert(index++, menuItemAddSubCategories);

                this.cmGrid.Items.Insert(index++, new ToolStripSeparator());

                this.menuItemAddNewType = new ToolStripMenuItem();
                this.menuItemAddNewType.Name = "menuItemAddNewType";
                this.menuItemAddNewType.Size = new Size(203, 22);
                this.menuItemAddNewType.Text = Localization.GetString("menuItemAddNewType");
                this.menuItemAddNewType.Click += new EventHandler(this.menuItemAddNewType_Click);
                this.cmGrid.Items.Insert(index++, menuItemAddNewType);

                this.menuItemRenameTypeName = new ToolStripMenuItem();
                this.menuItemRenameTypeName.Name = "menuItemRenameTypeName";
                this.menuItemRenameTypeName.Size = new Size(203, 22);
                this.menuItemRenameTypeName.Text = Localization.GetString("menuItemRenameTypeName");
                this.menuItemRenameTypeName.Click += new EventHandler(this.menuItemRenameTypeName_Click);
                this.cmGrid.Items.Insert(index++, menuItemRenameTypeName);

                this.menuItemRenameTypeNameByConfiguration = new ToolStripMenuItem();
                this.menuItemRenameTypeNameByConfiguration.Name = "menuItemRenameTypeNameByConfiguration";
                this.menuItemRenameTypeNameByConfiguration.Size = new Size(203, 22);
                this.menuItemRenameTypeNameByConfiguration.Text = Localization.GetString("menuItemRenameTypeNameByConfiguration");
                this.menuItemRenameTypeNameByConfiguration.Click += new EventHandler(this.menuItemRenameTypeNameByConfiguration_Click);
                this.cmGrid.Items.Insert(index++, menuItemRenameTypeNameByConfiguration);

                this.menuItemDeleteType = new ToolStripMenuItem();
                this.menuItemDeleteType.Name = "menuItemDeleteType";
                this.menuItemDeleteType.Size = new Size(203, 22);
                this.menuItemDeleteType.Text = Localization.GetString("menuItemDeleteType");
                this.menuItemDeleteType.Click += new EventHandler(this.menuItemDeleteType_Click);
                this.cmGrid.Items.Insert(index++, menuItemDeleteType);

                this.cmGrid.Items.Insert(index++, new ToolStripSeparator());

                // The caption comes from the "menuItemSortMarkLibraryElements" key, which is not
                // the same as the item name.
                this.menuItemSortMark = new ToolStripMenuItem();
                this.menuItemSortMark.Name = "menuItemSortMark";
                this.menuItemSortMark.Size = new Size(203, 22);
                this.menuItemSortMark.Text = Localization.GetString("menuItemSortMarkLibraryElements");
                this.menuItemSortMark.Click += new EventHandler(this.menuItemSortMark_Click);
                this.cmGrid.Items.Insert(index++, menuItemSortMark);

                this.cmGrid.Items.Insert(index++, new ToolStripSeparator());

                this.menuItemCreateSharedParameters = new ToolStripMenuItem();
                this.menuItemCreateSharedParameters.Name = "menuItemCreateSharedParameters";
                this.menuItemCreateSharedParameters.Size = new Size(203, 22);
                this.menuItemCreateSharedParameters.Text = Localization.GetString("menuItemCreateSharedParameters");
                this.menuItemCreateSharedParameters.Click += new EventHandler(this.menuItemCreateSharedParameters_Click);
                this.cmGrid.Items.Insert(index++, menuItemCreateSharedParameters);

                this.menuItemCreateFamilyParameters = new ToolStripMenuItem();
                this.menuItemCreateFamilyParameters.Name = "menuItemCreateFamilyParameters";
                this.menuItemCreateFamilyParameters.Size = new Size(203, 22);
                this.menuItemCreateFamilyParameters.Text = Localization.GetString("menuItemCreateFamilyParameters");
                this.menuItemCreateFamilyParameters.Click += new EventHandler(this.menuItemCreateFamilyParameters_Click);
                this.cmGrid.Items.Insert(index++, menuItemCreateFamilyParameters);

                this.menuItemAddSelectedParameters = new ToolStripMenuItem();
                this.menuItemAddSelectedParameters.Name = "menuItemAddSelectedParameters";
                this.menuItemAddSelectedParameters.Size = new Size(203, 22);
                this.menuItemAddSelectedParameters.Text = Localization.GetString("menuItemAddSelectedParameters");
                this.menuItemAddSelectedParameters.Click += new EventHandler(this.menuItemAddSelectedParameters_Click);
                this.cmGrid.Items.Insert(index++, menuItemAddSelectedParameters);

                this.menuItemRenameParameters = new ToolStripMenuItem();
                this.menuItemRenameParameters.Name = "menuItemRenameParameters";
                this.menuItemRenameParameters.Size = new Size(203, 22);
                this.menuItemRenameParameters.Text = Localization.GetString("menuItemRenameParameters");
                this.menuItemRenameParameters.Click += new EventHandler(this.menuItemRenameParameters_Click);
                this.cmGrid.Items.Insert(index++, menuItemRenameParameters);

                this.menuItemChangeParameterTypeAndGroup = new ToolStripMenuItem();
                this.menuItemChangeParameterTypeAndGroup.Name = "menuItemChangeParameterTypeAndGroup";
                this.menuItemChangeParameterTypeAndGroup.Size = new Size(203, 22);
                this.menuItemChangeParameterTypeAndGroup.Text = Localization.GetString("menuItemChangeParameterTypeAndGroup");
                this.menuItemChangeParameterTypeAndGroup.Click += new EventHandler(this.menuItemChangeParameterTypeAndGroup_Click);
                this.cmGrid.Items.Insert(index++, menuItemChangeParameterTypeAndGroup);

                this.menuItemRearrangeParameter = new ToolStripMenuItem();
                this.menuItemRearrangeParameter.Name = "menuItemRearrangeParameter";
                this.menuItemRearrangeParameter.Size = new Size(203, 22);
                this.menuItemRearrangeParameter.Text = Localization.GetString("menuItemRearrangeParameter");
                this.menuItemRearrangeParameter.Click += new EventHandler(this.menuItemRearrangeParameter_Click);
                this.cmGrid.Items.Insert(index++, menuItemRearrangeParameter);

                this.menuItemDeleteParameter = new ToolStripMenuItem();
                this.menuItemDeleteParameter.Name = "menuItemDeleteParameter";
                this.menuItemDeleteParameter.Size = new Size(203, 22);
                this.menuItemDeleteParameter.Text = Localization.GetString("menuItemDeleteParameter");
                this.menuItemDeleteParameter.Click += new EventHandler(this.menuItemDeleteParameter_Click);
                this.cmGrid.Items.Insert(index++, menuItemDeleteParameter);

                this.cmGrid.Items.Insert(index++, new ToolStripSeparator());

                // The handler wired here is menuItemReplaceWithFamilyParameter_Click, whose name
                // differs from the item's.
                this.menuItemReplaceWithFamily = new ToolStripMenuItem();
                this.menuItemReplaceWithFamily.Name = "menuItemReplaceWithFamily";
                this.menuItemReplaceWithFamily.Size = new Size(203, 22);
                this.menuItemReplaceWithFamily.Text = Localization.GetString("menuItemReplaceWithFamily");
                this.menuItemReplaceWithFamily.Click += new EventHandler(this.menuItemReplaceWithFamilyParameter_Click);
                cmGrid.Items.Insert(index++, menuItemReplaceWithFamily);

                this.menuItemConvertToSharedParameters = new ToolStripMenuItem();
                this.menuItemConvertToSharedParameters.Name = "menuItemConvertToSharedParameters";
                this.menuItemConvertToSharedParameters.Size = new Size(203, 22);
                this.menuItemConvertToSharedParameters.Text = Localization.GetString("menuItemConvertToSharedParameters");
                this.menuItemConvertToSharedParameters.Click += new EventHandler(this.menuItemConvertToSharedParameters_Click);
                this.cmGrid.Items.Insert(index++, menuItemConvertToSharedParameters);

                this.cmGrid.Items.Insert(index++, new ToolStripSeparator());

                this.menuItemAddFormula = new ToolStripMenuItem();
                this.menuItemAddFormula.Name = "menuItemAddFormula";
                this.menuItemAddFormula.Size = new Size(203, 22);
                this.menuItemAddFormula.Text = Localization.GetString("menuItemAddFormula");
                this.menuItemAddFormula.Click += new EventHandler(this.menuItemAddFormula_Click);
                this.cmGrid.Items.Insert(index++, menuItemAddFormula);

                this.menuItemChangeFormula = new ToolStripMenuItem();
                this.menuItemChangeFormula.Name = "menuItemChangeFormula";
                this.menuItemChangeFormula.Size = new Size(203, 22);
                this.menuItemChangeFormula.Text = Localization.GetString("menuItemChangeFormula");
                this.menuItemChangeFormula.Click += new EventHandler(this.menuItemChangeFormula_Click);
                this.cmGrid.Items.Insert(index++, menuItemChangeFormula);

                this.menuItemRemoveFormula = new ToolStripMenuItem();
                this.menuItemRemoveFormula.Name = "menuItemRemoveFormula";
                this.menuItemRemoveFormula.Size = new Size(203, 22);
                this.menuItemRemoveFormula.Text = Localization.GetString("menuItemRemoveFormula");
                this.menuItemRemoveFormula.Click += new EventHandler(this.menuItemRemoveFormula_Click);
                this.cmGrid.Items.Insert(index++, menuItemRemoveFormula);

                this.cmGrid.Items.Insert(index++, new ToolStripSeparator());

                // The caption comes from SmartBrowserMui with "Tooltip" as the default text, not
                // from Localization like its neighbours.
                this.menuItemTooltip = new ToolStripMenuItem();
                this.menuItemTooltip.Name = "menuItemTooltip";
                this.menuItemTooltip.Size = new Size(203, 22);
                this.menuItemTooltip.Text = SmartBrowserMui.GetString("menuItemTooltip", "Tooltip");
                this.menuItemTooltip.Click += new EventHandler(this.menuItemTooltip_Click);
                this.cmGrid.Items.Insert(index++, menuItemTooltip);

                this.cmGrid.Items.Insert(index++, new ToolStripSeparator());

                this.menuItemLockParameter = new ToolStripMenuItem();
                this.menuItemLockParameter.Name = "menuItemLockParameter";
                this.menuItemLockParameter.Size = new Size(203, 22);
                this.menuItemLockParameter.Text = Localization.GetString("menuItemLockParameter");
                this.menuItemLockParameter.Click += new EventHandler(this.menuItemLockParameter_Click);
                // The last insert uses index without incrementing, since no item follows it; it
                // still goes in ahead of the original item moved up by the first insert.
                this.cmGrid.Items.Insert(index, menuItemLockParameter);
            }
            catch
            {
                // Any exception during construction ends the method quietly. Items already
                // inserted stay in the menu, and fields after the failure point stay unset.
                return;
            }
        }

        /// <summary>
        /// Applies one chosen category to the families behind the selected cells, skipping families
        /// that already have it. It then rebuilds the browser with a description listing each
        /// change. Success or failure is reported to analytics, and the progress display is hidden
        /// on every path.
        /// </summary>
        private void menuItemModifyCategory_Click(object sender, EventArgs e)
        {
            try
            {
                // Keys are family paths and values are type-name lists; because keys are unique,
                // each family path is handled at most once. An empty result skips the dialog
                // entirely.
                Dictionary<string, List<string>> familyPathsAndTypes = this.GetFamilyPathsAndTypeNamesFromSelectedCells();
                if (!CollectionUtils.IsEmpty(familyPathsAndTypes))
                {
                    // The dialog receives _docH, the same document holder later passed to the grid
                    // row update.
                    var modifyCategoriesDialog = new ModifyElementsCategories(this._docH);

                    // Single selection keeps one category for all families, and the model check is
                    // turned off since these families are library entries rather than elements
                    // placed in the model.
                    modifyCategoriesDialog.MultiSelect = false;
                    modifyCategoriesDialog.DoNotCheckForElementsInModel = true;
                    if (modifyCategoriesDialog.PromptSelectCategoryWithCategoryGroupingTabs())
                    {
                        // Hides any progress display left by the dialog before the updates begin;
                        // it is hidden again at the end.
                        ProgressUtilities.Hide();

                        // With MultiSelect off only the first selection matters; a null result
                        // means no category was picked and nothing changes.
                        Category category = modifyCategoriesDialog.SelectedCategories.FirstOrDefault();
                        if (category != null)
                        {
                            bool catChanged = false;
                            // The change lines are appended to the object returned here, not to
                            // _xmlController.XmlInformation directly. That object is then handed
                            // to ReininBrowserData.
                            XmlInformation xmlInformation = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation);

                            List<string> reinitModifyCategories = new List<string>();
                            // The timestamp is computed once, so every change line from this click
                            // carries the same time.
                            string modifyDateTime = EvriTra.Revit.SmartBrowser.CgTraderWeb.Functions.GetTimestampWithHoursAndMinutes(DateTime.Now, false);
                            foreach (var familyPathTypes in familyPathsAndTypes)
                            {
                                // Only a null type list skips a family; an empty list is still
                                // processed, since only the path is used below.
                                if (familyPathTypes.Value != null)
                                {
                                    // Matches on exact path and takes the first family with that
                                    // path; paths with no entry in UserFamilies are skipped.
                                    oFamily family = this.UserFamilies.Family.Find(f => f.Path == familyPathTypes.Key);
                                    if (family != null)
                                    {
                                        // A family is changed only when its stored ID is -1 or
                                        // differs from the chosen one, and its stored name also
                                        // differs. Example: a family with ID -1 whose Category
                                        // text already equals the chosen name is left untouched.
                                        if (family.CategoryID == -1 || family.CategoryID != category.Id.IntOrLong())
                                        {
                                            if (family.Category != category.Name)
                                            {
                                                // FamilyStatus is created on demand so the
                                                // ChangeCategory flag below always has an object to
                                                // be set on.
                                                if (family.FamilyStatus == null)
                                                {
                                                    FamilyAndTypeInfo familyAndTypeInfo = new FamilyAndTypeInfo();
                                                    family.FamilyStatus = familyAndTypeInfo;
                                                }
                                                family.FamilyStatus.ChangeCategory = true;

                                                // Built before the assignment below so the message
                                                // shows the old category next to the new one; moving
                                                // it after the update would print the new name
                                                // twice.
                                                reinitModifyCategories.Add(string.Format(Localization.GetString("messageFamilyCategoryChanged"), modifyDateTime, family.FamilyName, family.Category , category.Name));

                                                // ID and name are stored together so the check above
                                                // treats this family as unchanged on a later run
                                                // with the same category.
                                                family.CategoryID = category.Id.IntOrLong();
                                                family.Category = category.Name;

                                                // Refreshes the grid rows for this family at once;
                                                // _dataTable and _currentDataGridRows are passed by
                                                // reference, so the call can replace them.
                                                DataManager.UpdateDataTableEntries(ref _dataTable, family, this._docH.Doc, this.UserFamilies, ref _currentDataGridRows);

                                                catChanged = true;
                                            }
                                        }
                                    }
                                }
                            }
                            if (catChanged)
                            {
                                // When the steps field is zero the description restarts empty;
                                // otherwise the new lines are added after what it already holds.
                                if (steps == 0)
                                {
                                    xmlInformation.ModificationDescription = string.Empty;
                                }
                            
                                if (reinitModifyCategories != null && reinitModifyCategories.Count > 0)
                                {
                                    for (int i = 0; i < reinitModifyCategories.Count; i++)
                                    {
                                        // Each change line is added after two line breaks, so
                                        // entries appear as separate paragraphs. Example: two
                                        // changed families add two paragraphs in the order they
                                        // were processed.
                                        xmlInformation.ModificationDescription = xmlInformation.ModificationDescription + "\n\n" + reinitModifyCategories[i];
                                    }
                                }


                                // The browser is rebuilt only when at least one family changed, so
                                // cancelling or choosing each family's current category leaves the
                                // view as it was.
                                this.ReininBrowserData(null, xmlInformation, false, true, true);
                            }
                        }
                    }
                }
                // Sent whenever no exception occurred, including when nothing was selected, the
                // dialog was cancelled or no family changed.
                GoogleAnalytics.Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormRenameModifyCategoryClick");
            }
            catch (Exception ex)
            {
                // Any failure in the lookup, dialog or update is shown to the user with the
                // component's display name as the caption, then reported as a failed event.
                MessageBox.Show(ex.Message, CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                GoogleAnalytics.Ga4Helper.SendFailedEventToGa("ModifyFamiliesFormRenameModifyCategoryClick");
            }
            // Runs after both the success and the error path, so the progress display does not
            // stay visible after an exception.
            ProgressUtilities.Hide();
            return;

        }


    }
}
