/*
 * Decides which context-menu items of the family-modify grid are enabled, based on the selected
 * cells, rows and columns. It also manages the parameter selection that drives the visible
 * columns. The Manage… methods each set one item's Enabled flag from the current selection. The
 * rest keep the row filter in place when the grid is rebuilt: GUIDs of the visible rows go into
 * _currentDataGridRows before a reconfiguration and are used afterwards to filter the rows. The
 * selected parameter list is stored as XML in application data, pruned against allParameters on
 * load, and turned into _visibleColumns before AddSpecialColumns and grid initialisation.
 */
using Ac;
using Mui = Ac.Mui;
using EvriTra.CommonControls;
using EvriTra.ElementExtentions;
using EvriTra.ElementUtils;
using EvriTra.Repository;
using EvriTra.Revit.AcListView;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.Common;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.ProgressBar;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Common.Utilities;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Wpf.Controls;
using EvriTra.Wpf.Styles;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using ApplicationData = EvriTra.Utilities.AppDomainUtils.ApplicationData;

namespace EvriTra.Revit.SmartBrowser.ModifyManager {
    /// <summary>
    /// Individualni filter - enabled logika + Enable buttonů
    /// </summary>
    public partial class SB_BidBrowser2 : EvriTra.Revit.Extentions.Common.Controls.BidBrowserModify2 {

        #region ContextMenuStrip Items Support

        #region ManageGenerateSharedParametersMenuItem

        /// <summary>
        /// Enables the tooltip item only when all of these hold: at least one cell is selected, all
        /// selected cells are in one column, that column is not a group field, it is not listed in
        /// any row's AGAFamilyParameters, its type parameter is neither built-in nor shared, and at
        /// least one selected cell is not pale.
        /// </summary>
        private void ManageTooltipMenuItem() {
            if (menuItemTooltip != null) {
                if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0) {
                    menuItemTooltip.Enabled = true;
                    // The first selected cell's column is the reference; any cell from another
                    // column disables the item at once.
                    string columnName = dataGridView.SelectedCells[0].OwningColumn.Name;
                    bool ok = true;
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells) {
                        if (columnName.Equals(cell.OwningColumn.Name) == false || GroupFields.Contains(cell.OwningColumn.Name)) {
                            menuItemTooltip.Enabled = false;
                            ok = false;
                            break;
                        }

                        // Indexing Cells by a column name that is not in the grid throws. The
                        // empty catch then skips this check for the cell instead of aborting the
                        // whole method.
                        try {
                            List<ParameterData> pDatas = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                            if (CollectionUtils.IsNullOrEmptyIList(pDatas) == false && pDatas.Any(x => x.ParameterName == cell.OwningColumn.Name)) {
                                menuItemTooltip.Enabled = false;
                                // Returning here leaves the item disabled and skips the
                                // type-parameter and colour checks below.
                                return;
                            }
                        } catch { }
                    }
                    if (ok) {
                        foreach (DataGridViewCell cell in dataGridView.SelectedCells) {
                            FamilyTypeInfo fti = (FamilyTypeInfo)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;
                            if (fti != null && fti.typeParamsCurrent != null) {
                                // The parameter is matched either by its name or by its GUID
                                // string against the column name. Every cell shares that column,
                                // as checked above, so the same parameter is looked up in each
                                // row's current type parameters.
                                ParameterData pData = fti.typeParamsCurrent.Find(x => { return x.ParameterName == dataGridView.SelectedCells[0].OwningColumn.Name || x.ParameterNameGuid == dataGridView.SelectedCells[0].OwningColumn.Name; });
                                // A built-in or shared parameter in any selected row is enough to
                                // disable the item.
                                if (pData != null && ((pData.BuiltInParam != BuiltInParameter.INVALID || pData.isShared == true))) {
                                    menuItemTooltip.Enabled = false;
                                    break;
                                }
                            }
                        }
                    }
                    // Counts the pale-coloured selected cells. With 3 cells selected and all 3
                    // pale, i = 3 equals the count and the item is disabled. With only 2 pale it
                    // stays enabled.
                    if (menuItemTooltip.Enabled == true) {
                        int i = 0;
                        foreach (DataGridViewCell cell in dataGridView.SelectedCells) {
                            if (cell.Style.BackColor == ThemeResourceKey.DataGridCellPale.GetColor()) {
                                i++;
                            }
                        }
                        menuItemTooltip.Enabled = i != dataGridView.SelectedCells.Count;
                    }
                } else {
                    menuItemTooltip.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Works as the mirror of the tooltip rule. The item needs a non-empty selection in which
        /// every cell is pale and no cell's column appears in its row's AGAFamilyParameters list.
        /// The first cell that fails either test disables it.
        /// </summary>
        private void ManageAddSelectedParametersMenuItem() {
            if (menuItemAddSelectedParameters != null) {
                menuItemAddSelectedParameters.Enabled = dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0;
                if (menuItemAddSelectedParameters.Enabled == true) {
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells) {
                        if (cell.Style.BackColor != ThemeResourceKey.DataGridCellPale.GetColor()) {
                            menuItemAddSelectedParameters.Enabled = false;
                            return;
                        }

                        try {
                            List<ParameterData> pDatas = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                            if (CollectionUtils.IsNullOrEmptyIList(pDatas) == false && pDatas.Any(x => x.ParameterName == cell.OwningColumn.Name)) {
                                menuItemAddSelectedParameters.Enabled = false;
                                return;
                            }
                        } catch { }
                    }
                }
            }
        }
        #endregion

        #region ManageSaveMenuItems

        /// <summary>
        /// Enables rearranging only when every selected cell belongs to a row with the same
        /// FullPath and that file exists. Two different paths reset filePath to null and stop the
        /// scan, as does an empty selection, so the existence check then runs on null.
        /// </summary>
        private void ManageRearrangeParametersMenuItem() {
            if (menuItemRearrangeParameter != null) {
                string filePath = null;
                foreach (DataGridViewCell cell in dataGridView.SelectedCells) {
                    try {

                        // A row whose path cell cannot be read or cast is skipped by the empty
                        // catch and does not affect the shared path.
                        DataGridViewRow row = cell.OwningRow;
                        if (row != null) {
                            string rowfilePath = (string)row.Cells[SBGlobalConstants.ColumnName_FullPath].Value;
                            if (filePath == null) {
                                filePath = rowfilePath;
                            } else if (rowfilePath != filePath) {
                                filePath = null;
                                break;
                            }
                        }
                    } catch { }
                }

                menuItemRearrangeParameter.Enabled = InputOutputUtilities.FileExists(filePath);
            }
        }

        /// <summary>
        /// Enabled for any non-empty cell selection, with no further condition.
        /// </summary>
        private void ManageCreateFamilyParametersMenuItem() {
            if (menuItemCreateFamilyParameters != null) {
                menuItemCreateFamilyParameters.Enabled = dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0;
            }
        }

        private void ManageCreateSharedParametersMenuItem() {
            if (menuItemCreateSharedParameters != null) {
                menuItemCreateSharedParameters.Enabled = dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0;
            }
        }
        #endregion

        #region MangeRenameFamilyMenuItem

        /// <summary>
        /// Reads menuItemRenameTypeName.Enabled, so it must run after
        /// ManageRenameTypeAndDeleteTypeMenuItems has set that flag. Deleting a type follows
        /// renaming: it is disabled when renaming is disabled, when no rows are selected, or when
        /// the single selected family has only one type.
        /// </summary>
        private void ManageDeleteTypeMenuItem(List<DataGridViewRow> selectedRows) {
            menuItemDeleteType.Enabled = true;

            if (menuItemDeleteType != null && menuItemRenameTypeName?.Enabled == true) {
                if (selectedRows != null && selectedRows.Count > 0) {
                    if (selectedRows.Count == 1) {
                        // Finds the family in UserFamilies.Family whose Path equals the full path
                        // in the first selected cell's row. The item is disabled only if that
                        // family has exactly one type.
                        IEnumerable<oFamily> families = UserFamilies.Family.Where(f => f.Path.Equals(dataGridView.SelectedCells[0].OwningRow.Cells[SBGlobalConstants.ColumnName_FullPath].Value.ToString()));
                        if (families != null && families.Count() > 0 && families.First().Types.Count == 1) {
                            menuItemDeleteType.Enabled = false;
                            return;
                        }
                    }
                } else {
                    menuItemDeleteType.Enabled = false;
                    return;
                }
            } else {
                menuItemDeleteType.Enabled = false;
            }
        }

        /// <summary>
        /// Renaming a type requires a TypeName column and at least one selected row. A single row
        /// is refused when its type name equals its family name. For several rows, the item is
        /// refused only when every distinct selected file has that property, and the delete-type
        /// item is then disabled as well.
        /// </summary>
        private void ManageRenameTypeAndDeleteTypeMenuItems(List<DataGridViewRow> selectedRows) {
            if (menuItemRenameTypeName != null) {
                if (selectedRows != null && selectedRows.Count > 0) {
                    menuItemRenameTypeName.Enabled = dataGridView.Columns.Contains(SBGlobalConstants.ColumnName_TypeName) ? true : false;
                    if (menuItemRenameTypeName.Enabled == true) {
                        if (selectedRows.Count == 1) {
                            // Empty Type from Empty FamilyName
                            FamilyTypeInfo typeInfo = (FamilyTypeInfo)dataGridView.SelectedCells[0].OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;
                            // Uses a direct cast, so the first selected row must hold a
                            // FamilyTypeInfo in the current-type-info column.
                            if (typeInfo.typeName.Equals(typeInfo.familyName)) {
                                menuItemRenameTypeName.Enabled = false;
                                return;
                            }
                        } else if (selectedRows.Count > 1) {
                            // Keyed by file path, so only the first selected row of each file
                            // counts. Value[0] is the family name and Value[1] is the type name.
                            Dictionary<string, string[]> dictSelectedFamiliesByTransaction = new Dictionary<string, string[]>();
                            foreach (DataGridViewRow row in selectedRows) {
                                FamilyTypeInfo fti = (FamilyTypeInfo)row.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;
                                if (fti != null && !dictSelectedFamiliesByTransaction.ContainsKey(fti.filePath)) {
                                    dictSelectedFamiliesByTransaction.Add(fti.filePath, new string[] { fti.familyName, fti.typeName });
                                }
                            }
                            if (menuItemRenameTypeName.Enabled == true) {
                                int ccEmptyNames = 0;
                                foreach (KeyValuePair<string, string[]> keyValue in dictSelectedFamiliesByTransaction) {
                                    if (keyValue.Value[0].Equals(keyValue.Value[1])) {
                                        ccEmptyNames++;
                                    }
                                }
                                // Example: rows from two files, one with names ("A","A") and one
                                // with ("B","T1"), give ccEmptyNames = 1 of 2, so renaming stays
                                // enabled. If both matched, both items would be disabled.
                                if (ccEmptyNames == dictSelectedFamiliesByTransaction.Count) {
                                    menuItemRenameTypeName.Enabled = false;
                                    if(menuItemDeleteType != null) {
                                        menuItemDeleteType.Enabled = false;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                } else {
                    menuItemRenameTypeName.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The item starts disabled and is enabled only when exactly one whole column is selected
        /// and it is the TypeName column. Any exception leaves it disabled.
        /// </summary>
        private void ManageRenameTypeByConfiguration(List<DataGridViewColumn> selectedColumns) {
            if (menuItemRenameTypeNameByConfiguration != null) {
                menuItemRenameTypeNameByConfiguration.Enabled = false;
                try {
                    if (selectedColumns != null && selectedColumns.Count == 1 && selectedColumns[0].Name == SBGlobalConstants.ColumnName_TypeName) {
                        menuItemRenameTypeNameByConfiguration.Enabled = true;
                    }
                } catch {
                    menuItemRenameTypeNameByConfiguration.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Adding a type requires that all selected rows share the family name of the first
        /// selected cell's row.
        /// </summary>
        private void ManageAddNewTypeMenuItem(List<DataGridViewRow> selectedRows) {
            if (menuItemAddNewType != null) {

                menuItemAddNewType.Enabled = true;

                if (selectedRows != null && selectedRows.Count > 0) {
                    int i = 0;
                    string famName = ((FamilyTypeInfo)dataGridView.SelectedCells[0].OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value).familyName;

                    // The loop runs while the item is enabled. It stops either at the first row
                    // whose family name differs, which leaves the item disabled, or after the last
                    // row, which returns with it still enabled. Example: "Door", "Door", "Window"
                    // fails at i = 2.
                    while (menuItemAddNewType.Enabled) {
                        if (i >= selectedRows.Count) {
                            return;
                        }
                        menuItemAddNewType.Enabled = famName.Equals(((FamilyTypeInfo)selectedRows[i].Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value).familyName) ? true : false;
                        i++;
                    }
                } else {
                    menuItemAddNewType.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Enabled whenever at least one cell is selected.
        /// </summary>
        private void ManageDeleteFamilyMenuItem() {
            if (menuItemDeleteFamily != null) {
                menuItemDeleteFamily.Enabled = true;
                if (dataGridView.SelectedCells == null || dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count == 0) {
                    menuItemDeleteFamily.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Adding subcategories needs a selection, and the type infos returned by
        /// GetFamilyTypeInfos must be non-empty and all share the first one's CategoryId. Families
        /// of mixed categories disable it.
        /// </summary>
        private void ManageAddSubcategoriesMenuItem() {
            if (menuItemAddSubCategories != null) {
                menuItemAddSubCategories.Enabled = true;

                if (dataGridView.SelectedCells == null || dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count == 0) {
                    menuItemAddSubCategories.Enabled = false;
                    return;
                } else {
                    List<FamilyTypeInfo> typeInfos = GetFamilyTypeInfos();
                    if (CollectionUtils.IsNullOrEmptyIList(typeInfos) || typeInfos.All(x => x.CategoryId == typeInfos[0].CategoryId) == false) {
                        menuItemAddSubCategories.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Renaming a family requires the FamilyName column and identical FamilyName cell text in
        /// every selected row. Like the add-type check, it compares each row with the first and
        /// stops at the first mismatch.
        /// </summary>
        private void MangeRenameFamilyMenuItem(List<DataGridViewRow> selectedRows) {
            if (menuItemRenameFamilyName != null) {
                if (selectedRows != null && selectedRows.Count > 0) {
                    menuItemRenameFamilyName.Enabled = dataGridView.Columns.Contains(SBGlobalConstants.ColumnName_FamilyName) ? true : false;
                    if (menuItemRenameFamilyName.Enabled == true) {
                        string familyName = selectedRows[0].Cells[SBGlobalConstants.ColumnName_FamilyName].Value.ToString();
                        int i = 0;
                        while (menuItemRenameFamilyName.Enabled) {
                            if (i >= selectedRows.Count) {
                                return;
                            }

                            menuItemRenameFamilyName.Enabled = familyName.Equals(selectedRows[i].Cells[SBGlobalConstants.ColumnName_FamilyName].Value.ToString()) ? true : false;
                            i++;
                        }
                    }
                } else {
                    menuItemRenameFamilyName.Enabled = false;
                }
            }
        }

        #endregion



        #endregion

        /// <summary>
        /// Order matters here. The parameter catalogue is filled first, because
        /// LoadSelectedParameters prunes against it. The visible columns are computed before Init
        /// builds the grid.
        /// </summary>
        public void InitForBrowser(UIApplication uiApp, DataTable dataTable, BidBrowserControler controler) {
            if (allParameters == null && commonParameters == null) {
                FillParameters();
            }

            _selectedParametersInfoList = LoadSelectedParameters();

            // The controller's FormDefaultParameters are used only when loading yields null. A
            // load that fails with an exception returns an empty list instead, and that keeps the
            // defaults out.
            if (_selectedParametersInfoList == null && controler != null) {
                SB_CommonControlers sbControlers = controler as SB_CommonControlers;
                if (sbControlers != null && sbControlers.FormDefaultParameters != null && sbControlers.FormDefaultParameters.Count > 0) {
                    _selectedParametersInfoList = sbControlers.FormDefaultParameters;
                }
            }

            if (_selectedParametersInfoList != null) {
                _visibleColumns = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
            } else {
                _visibleColumns = new List<string>();
            }
            // Adds the special columns after the parameter names are set, so they are present
            // whatever the user selected.
            AddSpecialColumns();
            Init(uiApp, dataTable, controler);
        }

        #region BidBrowserEvents
        /// <summary>
        /// Event reset 
        /// </summary>
        private void dataGridView_Sorted(object sender, EventArgs e) {
            // Re-applies cell colouring after every sort, with the same -1 argument used after a
            // data-source change.
            ColorCells(-1);
        }

        /// <summary>
        /// Before configure filter - ZGrupovanie, Zmazanie podzoznamov, Zmena parametrov
        /// </summary>
        private void bidBrowser_BeforeConfigure(object sender, EventArgs e) {
            // Takes a snapshot of the GUIDs of the rows shown before the filter is reconfigured.
            // The after-configure handler uses it to restore the same rows.
            CollectCurrentGridRowsGUIDS();
        }

        /// <summary>
        /// After configure filter - ZGrupovanie, Zmazanie podzoznamov, Zmena parametrov
        /// </summary>
        private void bidBrowser_AfterConfigure(object sender, EventArgs e) {
            // Restores the row set captured by the before-configure handler once the filter has
            // been rebuilt.
            FilterRowsByCollectedGUIDS();
        }

        /// <summary>
        /// Pri zmazani vsetkych podzoznamov z tabulky a nasledneho selectu, gridView nezobrazal data aj ked v zdrojovej tabulke su
        /// kedze pred refreshom sa zmazali pozname 
        /// </summary>
        public void FilterRowsByCollectedGUIDS() {
            // Does nothing unless a snapshot with at least one GUID exists. It keeps only rows
            // whose GUID column value is in the set, then clears the set so a later call without a
            // new collection has no effect.
            if (_currentDataGridRows != null && _currentDataGridRows.Count > 0) {
                FilterRows(dataRow=>_currentDataGridRows.Contains((string)((DataRow)dataRow)[SBGlobalConstants.ColumnName_GUID]));
                try {
                    // If clearing fails, a fresh empty set replaces the old one, so the snapshot
                    // is still discarded.
                    _currentDataGridRows.Clear();
                } catch {
                    _currentDataGridRows = new HashSet<string>();
                }
            }
        }


        /// <summary>
        /// Replaces any earlier snapshot with the GUIDs of the grid's current rows. Without a GUID
        /// column the set stays empty, and FilterRowsByCollectedGUIDS then skips filtering.
        /// </summary>
        public void CollectCurrentGridRowsGUIDS() {

            if (_currentDataGridRows == null) {
                _currentDataGridRows = new HashSet<string>();
            }

            if (_currentDataGridRows != null) {
                _currentDataGridRows.Clear();
            }

            foreach (DataGridViewRow row in dataGridView.Rows) {
                if (dataGridView.Columns.Contains(SBGlobalConstants.ColumnName_GUID)) {
                    _currentDataGridRows.Add((string)row.Cells[SBGlobalConstants.ColumnName_GUID].Value);
                }
            }
        }

        /// <summary>
        /// Unlike CollectCurrentGridRowsGUIDS, this keeps the existing snapshot and only adds GUIDs
        /// of current rows that are not yet in it. It does nothing when no set exists.
        /// </summary>
        public void CollectCurrentMissingGridRowsGUIDS() {
            if (_currentDataGridRows != null) {
                foreach (DataGridViewRow row in dataGridView.Rows) {
                    if (dataGridView.Columns.Contains(SBGlobalConstants.ColumnName_GUID)) {
                        if (_currentDataGridRows.Contains((string)row.Cells[SBGlobalConstants.ColumnName_GUID].Value) == false) {
                            _currentDataGridRows.Add((string)row.Cells[SBGlobalConstants.ColumnName_GUID].Value);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// After the data source changes, every column is made visible unless its name is in
        /// _hiddenColumns, and then the cells are recoloured.
        /// </summary>
        private void SB_BidBrowser2_DataSourceChanged(object sender, EventArgs e) {
            foreach (DataGridViewColumn column in ((DataGridView)sender).Columns) {
                column.Visible = _hiddenColumns.Contains(column.Name) ? false : true;
            }

            ColorCells(-1);
        }

        /// <summary>
        /// Lets the user pick which parameter columns are shown. Tree expansion and the visible row
        /// GUIDs are saved first. The dialog starts from the stored selection. On OK the new
        /// selection is saved and the grid is rebuilt, and then the rows and tree state are
        /// restored.
        /// </summary>
        private void SelectParameters_Click(object sender, EventArgs e) {
            if (allParameters == null && commonParameters == null) {
                FillParameters();
            }

            // Check to see which nodes are expanded 
            _treeStates = TreeViewUtilities.SaveTreeState(TreeView);

            // Save grid rows after fully config filter
            CollectCurrentGridRowsGUIDS();

            // The dialog receives the whole catalogue for both its full and common lists, because
            // FillParameters sets both from the same call.
            var form = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            form.ColorParameterCellsByType = true;
            form.CheckBoxCommonParameters.Visible = false;

            form.ShowDialog();

            if (form.DialogResult == System.Windows.Forms.DialogResult.OK) {
                // Ulozi aktualne zvolene parametre
                SaveSelectedParameters(form.SelectedParameters);

                // The chosen saved configuration is re-saved as well. This is skipped when nothing
                // is selected or when the combo shows the localized
                // globalCaptionPleaseSelectConfiguration caption. Any failure while saving is
                // ignored.
                if (_configurationController != null) {
                    try {
                        DataRowView drv = _configurationController.ComboBoxSavedConfiguration.SelectedItem as DataRowView;
                        if (drv != null) {
                            string strSelectedItem = drv[_configurationController.ComboBoxSavedConfiguration.DisplayMember].ToString();
                            if (string.IsNullOrEmpty(strSelectedItem) == false && strSelectedItem.Equals(Mui.Localization.GetString("globalCaptionPleaseSelectConfiguration")) == false) {
                                _configurationController.SaveClick();
                            }
                        }
                    } catch { }
                }

                // Nastavi vizualny filter(zobrazene stlpce) podla aktualnej konfiguracie
                _selectedParametersInfoList = form.SelectedParameters;
                _visibleColumns = new List<string>(form.SelectedParameters.Select(x => x.Name));
                AddSpecialColumns();

                // RefreshConfiguration reloads the selection from the file just written and
                // re-initialises the grid with the new visible columns.
                RefreshConfiguration();
            } else {
                // On cancel the method returns early. The collected GUIDs and the saved tree state
                // remain in the fields, and no analytics event is sent.
                return;
            }

            FilterRowsByCollectedGUIDS();

            // The tree state is restored only after the rows are filtered back. It is then cleared
            // and released, so a later call starts without it.
            TreeViewUtilities.RestoreTreeState(TreeView, _treeStates);

            if (_treeStates != null) {
                _treeStates.Clear();
                _treeStates = null;
            }

            // Sends the successful selection as a named Google Analytics 4 event.
            DataAnalytics.GoogleAnalytics.Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormSelectParametersClick", "None");
        }

        #endregion


        #region ParameterSelecionSupport
        private void FillParameters() {
            // Builds the parameter catalogue from every family in UserFamilies. It is indexed by
            // parameter name, as the pruning in LoadSelectedParameters relies on.
            allParameters = oFamilyUtils.GetAllParameterAsParameterInfo(UserFamilies.Family, true);
            // Optional - advenced selecting 
            commonParameters = allParameters;
        }


        /// <summary>
        /// Ulozi zvolene parametre 
        /// </summary>
        public void SaveSelectedParameters(List<ParameterInfo> selectedParameters, string tmpFileName = "") {
            // An empty or missing file name writes to the shared default file used by
            // LoadSelectedParameters. Any other name writes to a separate file instead.
            if (string.IsNullOrEmpty(tmpFileName)) {
                ApplicationData.SerializeXml(selectedParameters, SB_CommonControlers.selectedParametersFileName);
            } else {
                ApplicationData.SerializeXml(selectedParameters, tmpFileName);
            }
        }
        /// <summary>
        /// Nacita zvolene parametre 
        /// </summary>
        public List<ParameterInfo> LoadSelectedParameters() {
            // Returns the stored selection after pruning it. Parameters that are no longer in the
            // catalogue are removed. The remaining ones get FamilyParam copied from the current
            // catalogue entry. Any exception yields an empty list, while a null deserialization
            // result is passed through unchanged.
            try {
                if (allParameters == null) {
                    FillParameters();
                }

                List<ParameterInfo> ret = (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), SB_CommonControlers.selectedParametersFileName);

                if (ret != null && ret.Count > 0 && allParameters != null) {
                    // The stale entries are collected first and removed afterwards, because
                    // removing from ret inside the foreach would invalidate the enumerator.
                    List<ParameterInfo> delPInfo = new List<ParameterInfo>();
                    foreach (ParameterInfo pInfo in ret) {
                        if (!allParameters.ContainsKey(pInfo.Name)) {
                            delPInfo.Add(pInfo);
                        } else {
                            pInfo.FamilyParam = allParameters[pInfo.Name].FamilyParam;
                        }
                    }
                    if (delPInfo != null && delPInfo.Count > 0) {
                        foreach (ParameterInfo info in delPInfo) {
                            ret.Remove(info);
                        }
                    }

                    // The pruned list is written back whenever a non-empty list was loaded, even
                    // when nothing was removed.
                    SaveSelectedParameters(ret);
                }

                return ret;
            } catch { return new List<ParameterInfo>(); }
        }

        #endregion


        /// <summary>
        /// Raises BeforeConfigure even if the dialog is later cancelled. ConfigureGroupingOK is
        /// reset to false first and becomes true only after an OK and the tree update.
        /// </summary>
        protected override void buttonConfigureGrouping_Click(object sender, EventArgs e) {

            if (BeforeConfigure != null) {
                BeforeConfigure(sender, e);
            }


            ConfigureGroupingOK = false;
            // Fetches the filter and its selected part from the controller into fields. The dialog
            // edits them, and the new group fields are read back from them afterwards.
            _controler.GetFilter(out _filter, out _filterSelected);

            FormConfgirueFilterModify2 f = new FormConfgirueFilterModify2(_filter, _filterSelected, ((System.Windows.Forms.Button)sender).Text);
            f.ShowDialog();
            if (f.DialogResult == System.Windows.Forms.DialogResult.OK) {
                // The grid's UI data is collected before the tree is rebuilt and set back after
                // the after-configure events. This lets those handlers, such as the GUID-based row
                // filter, act on the rebuilt grid.
                base.CollectUiData();
                _groupFields = _filter.DeserializeSelected().Fields;
                UpdateTree();
                ConfigureGroupingOK = true;
                if (AfterConfigure != null) {
                    AfterConfigure(sender, e);
                }
                if (AfterConfigureQuantity != null) {
                    // The quantity event receives the data table as its sender, not the button.
                    AfterConfigureQuantity(_dataTable, e);
                }
                base.SetUiData();
            }
        }

        /// <summary>
        /// Event je volany 
        /// 1) Z metody SavedConfigurationLoad_Click zo ConfigConntroller
        /// 2) Po nacitani parametrov
        /// 3) Pri Add parametere novej modifikacie Context menu
        /// </summary>
        public void RefreshConfiguration() {
            // Nastavi vizualny filter(zobrazene stlpce) podla aktualnej konfiguracie
            _selectedParametersInfoList = LoadSelectedParameters();
            // Reloads the stored selection and rebuilds the grid through base.Init with the
            // resulting visible columns. A null selection gives an empty list, so only the special
            // columns are added. The sort filter is re-applied only when a sort/filter controller
            // exists.
            if (allParameters == null && commonParameters == null) {
                FillParameters();
            }
            _visibleColumns = new List<string>((_selectedParametersInfoList ?? new List<ParameterInfo>()).Select(x => x.Name));
            AddSpecialColumns();
            base.Init(_docH.UiApp, _dataTable, _visibleColumns, _controler);

            if (ConfigurationController != null && ConfigurationController.SortFilterController != null) {
                ConfigurationController.SetSortFilter();
            }
        }

        /// <summary>
        /// Recomputes the selection and visible columns like the other overload but does not call
        /// base.Init. It applies the sort filter from sfsPath only when that file exists and a
        /// sort/filter controller is present.
        /// </summary>
        public void RefreshConfiguration(string sfsPath) {
            // Nastavi vizualny filter(zobrazene stlpce) podla aktualnej konfiguracie
            _selectedParametersInfoList = LoadSelectedParameters();
            _visibleColumns = new List<string>((_selectedParametersInfoList ?? new List<ParameterInfo>()).Select(x => x.Name));
            AddSpecialColumns();

            if (ConfigurationController != null && ConfigurationController.SortFilterController != null && InputOutputUtilities.FileExists(sfsPath)) {
                ConfigurationController.SetSortFilter(sfsPath);
            }
        }
    }
}
