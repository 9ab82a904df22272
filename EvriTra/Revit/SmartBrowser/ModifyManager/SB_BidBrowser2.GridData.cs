/*
 * Keeps the modify browser's grid, its shared list of selected parameters and the loaded families
 * in step with each other. New ParameterData is deduplicated, converted and merged into
 * _selectedParametersInfoList, then saved either to the regular store or to a temporary file. A
 * parameter can be flagged for replacement in the families behind the selected cells, which
 * refreshes the table rows and appends a step to the modification description. InitializeData
 * rebuilds the DataTable from a family list, replaces UserFamilies.Family and restores the tree
 * state saved beforehand in _treeStates. The remaining members handle opening a family, Excel
 * export and import, and gathering paths, types, formulas and values from the selected cells.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Linq;
using System.Data;
using Autodesk.Revit.DB.Events;
using EvriTra.Repository;
using EvriTra.Wpf.Extensions;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using EvriTra.ProgressBar;
using EvriTra.Common;
using System.IO;
using System.Data.SqlTypes;
using System.Text;
using EvriTra.SmartBrowser;
using Ac.Gui;
using EvriTra.Revit.SmartBrowser.CgTraderWeb;
using System.Collections;
using EvriTra.Revit.AcListView;
using Ac.Products;
using EvriTra.Revit.Extentions.Common.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using EvriTra.Revit.Extentions.Common;
using EvriTra.Wpf.Controls;
using System.Windows.Markup;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.ElementExtentions;
using EvriTra.Revit.ExcelReader.ExcelExportImport;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class SB_BidBrowser2 : BidBrowserModify2
    {
        /// <summary>
        /// Merges the given parameters into the shared selected list and saves it. When conversion
        /// yields null or an empty list, nothing is merged or saved. saveTMP only changes where the
        /// list is saved: the temporary file or the default target.
        /// </summary>
        private void ResaveSelectedParameters(List<ParameterData> addedParameters, bool saveTMP)
        {
            // Keeps the first entry for each ParameterName. For example, "Width", "Width",
            // "Height" becomes "Width" (the first one) and "Height".
            addedParameters = addedParameters.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
            List<ParameterInfo> convertedParameters = ParameterDataUtils.ConvertParameterDataToParameterInfo(addedParameters);
            if (convertedParameters != null && convertedParameters.Count > 0)
            {
                if (saveTMP)
                {
                    ResaveSelectedParametersWithCopy(convertedParameters);
                }
                else
                {
                    AddNewParametersToExistingSelectedParameters(convertedParameters);
                    SaveSelectedParameters(_selectedParametersInfoList);
                }
            }
        }
        /// <summary>
        /// Any exception from merging or saving is swallowed without a message, so the in-memory
        /// list may already hold the new entries even if the temporary save failed.
        /// </summary>
        private void ResaveSelectedParametersWithCopy(List<ParameterInfo> convertedParameters)
        {
            if (convertedParameters != null && convertedParameters.Count > 0)
            {
                try
                {
                    AddNewParametersToExistingSelectedParameters(convertedParameters);
                    // Saves to the temporary file constant instead of the default location used by
                    // ResaveSelectedParameters.
                    SaveSelectedParameters(_selectedParametersInfoList, SBGlobalConstants.File_SelectedParametersTMP);
                }
                catch { }
            }
        }
        /// <summary>
        /// Appends only incoming parameters whose Name is not already in the list; entries already
        /// present are left untouched rather than overwritten. The list is created on first use.
        /// </summary>
        private void AddNewParametersToExistingSelectedParameters(List<ParameterInfo> convertedParameters)
        {
            if (_selectedParametersInfoList == null)
            {
                _selectedParametersInfoList = new List<ParameterInfo>();
            }
            // For example, if the list holds "Width" and the input is "Width", "Depth", only
            // "Depth" is appended.
            IEnumerable<ParameterInfo> parametersToBeAdded = convertedParameters.Where(o1 => !_selectedParametersInfoList.Select(o2 => o2.Name).Contains(o1.Name));
            _selectedParametersInfoList.AddRange(parametersToBeAdded);
        }
        /// <summary>
        /// Performs the same merge-and-save as the non-temporary path, then rebuilds the whole grid
        /// from UserFamilies.Family. The rebuild happens even when nothing was converted or added.
        /// </summary>
        private void RefreshDataGridViewWithNewParameter(List<ParameterData> addedParameters)
        {
            // The tree state must be captured before RefillData, because InitializeData restores
            // it from _treeStates after the tree is rebuilt.
            _treeStates = TreeViewUtilities.SaveTreeState(treeView);
            addedParameters = addedParameters.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
            List<ParameterInfo> convertedParameters = ParameterDataUtils.ConvertParameterDataToParameterInfo(addedParameters);
            if (convertedParameters != null && convertedParameters.Count > 0)
            {
                if (_selectedParametersInfoList == null)
                {
                    _selectedParametersInfoList = new List<ParameterInfo>();
                }
                IEnumerable<ParameterInfo> parametersToBeAdded = convertedParameters.Where(o1 => !_selectedParametersInfoList.Select(o2 => o2.Name).Contains(o1.Name));
                _selectedParametersInfoList.AddRange(parametersToBeAdded);
                SaveSelectedParameters(_selectedParametersInfoList);
            }
            RefillData(UserFamilies.Family);
        }
        /// <summary>
        /// Crosses every selected row with every selected column and collects each matching
        /// ParameterData. The same parameter name can appear once per selected row. Each row's
        /// hidden type-info cell is cast directly, so it is expected to hold a FamilyTypeInfo.
        /// </summary>
        private List<ParameterData> GetSelectedRowsParams()
        {
            List<DataGridViewRow> selectedRows = GetSelectedRows();
            List<DataGridViewColumn> selectedColumns = GetSelectedColumns();
            List<ParameterData> selectedRowsParameterDatas = new List<ParameterData>();
            foreach (DataGridViewRow row in selectedRows)
            {
                FamilyTypeInfo currentFamilyTypeInfo = (FamilyTypeInfo)row.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;
                foreach (DataGridViewColumn column in selectedColumns)
                {
                    // A column may be named after the parameter name or after its
                    // ParameterNameGuid, so both are compared.
                    ParameterData parameterData = currentFamilyTypeInfo.typeParamsCurrent.Find(p => p.ParameterName == column.Name || p.ParameterNameGuid == column.Name);
                    if (parameterData != null)
                    {
                        selectedRowsParameterDatas.Add(parameterData);
                    }
                }
            }
            return selectedRowsParameterDatas;
        }
        /// <summary>
        /// Only the two CreateOrUpdate…SharedFamilyParamInAllFamilies actions have any effect; any
        /// other action returns without changes. For each selected family path, the parameter is
        /// flagged on every type that carries it, the table rows are updated, and one description
        /// step is built and passed to ReininBrowserData. Exceptions are shown in an error box.
        /// </summary>
        private void SetReplaceParamAction(ParameterData paramData, ActionStatus replaceAction, SharedParametersSettings sharedParametersSettings)
        {
            try
            {
                if (paramData != null)
                {
                    if (replaceAction == ActionStatus.CreateOrUpdateIntegerSharedFamilyParamInAllFamilies || replaceAction == ActionStatus.CreateOrUpdateStringSharedFamilyParamInAllFamilies)
                    {
                        string parameterName = paramData.ParameterName;
                        List<string> modifiedFamilies = new List<string>();
                        //Iterate only on the selected types
                        List<string> selectedFamilyPaths = GetFamilyPathsFromSelectedCells();
                        bool replaced = false;
                        foreach (string familyPath in selectedFamilyPaths)
                        {
                            // Families are matched by exact, case-sensitive path equality.
                            IEnumerable<oFamily> selectedFamilies = UserFamilies.Family.Where(f => f.Path.Equals(familyPath));
                            if (selectedFamilies != null && selectedFamilies.Count() > 0)
                            {
                                foreach (oFamily family in selectedFamilies)
                                {
                                    bool parameterExistsInSelectedTypes = false;
                                    if (family.Types != null)
                                    {
                                        foreach (oType type in family.Types)
                                        {
                                            if (type.Parameters != null)
                                            {
                                                // The parameter is located through the column of the
                                                // first selected cell, matched by name or GUID.
                                                // paramData itself is only used for its name in the
                                                // description and in the list handed to
                                                // ReininBrowserData.
                                                ParameterData selectedParam = type.Parameters.Find(p => p.ParameterName == dataGridView.SelectedCells[0].OwningColumn.Name || p.ParameterNameGuid == dataGridView.SelectedCells[0].OwningColumn.Name);
                                                if (selectedParam != null)
                                                {
                                                    // parameterState is created on demand so that the
                                                    // flags below can be set.
                                                    if (selectedParam.parameterState == null)
                                                    {
                                                        selectedParam.parameterState = new ParamInfoForModifyState();
                                                    }
                                                    selectedParam.parameterState.replaceParam = true;
                                                    selectedParam.parameterState.parameterStatus = replaceAction;
                                                    selectedParam.parameterState.sharedParametersSettings = sharedParametersSettings;
                                                    parameterExistsInSelectedTypes = true;
                                                }
                                            }
                                        }
                                    }
                                    // This break leaves the loop over families sharing this path,
                                    // so no further family with the same path is examined.
                                    if (!parameterExistsInSelectedTypes)
                                    {
                                        //The parameter does not exist in any of the selected types for this family
                                        break;
                                    }
                                    // Each "FamilyName -> parameterName" entry is recorded once,
                                    // even if the same family appears under several selected
                                    // paths.
                                    if (!modifiedFamilies.Contains(family.FamilyName + " -> " + parameterName))
                                    {
                                        modifiedFamilies.Add(family.FamilyName + " -> " + parameterName);
                                    }
                                    // Refreshes the data table and current grid rows for this
                                    // family by reference, so the grid reflects the flagged state.
                                    DataManager.UpdateDataTableEntries(ref _dataTable, family, _docH.Doc, UserFamilies, ref _currentDataGridRows);
                                    replaced = true;
                                    // Only the first family with this path is processed, since
                                    // both outcomes leave the loop.
                                    break;
                                }
                            }
                        }
                        // When no family held the parameter, no description is written and the
                        // browser is not reloaded.
                        if (replaced)
                        {
                            // Edits a duplicate of the XML information, which is then passed on to
                            // ReininBrowserData.
                            XmlInformation currentXmlInformation = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation);
                            string addedFamilies = string.Empty;
                            // Joins the entries with "\n" and no trailing newline. For example, "A
                            // -> W" and "B -> W" give "A -> W\nB -> W".
                            for (int i = 0; i < modifiedFamilies.Count; i++)
                            {
                                if (i != modifiedFamilies.Count - 1)
                                {
                                    addedFamilies += modifiedFamilies[i] + "\n";
                                }
                                else
                                {
                                    addedFamilies += modifiedFamilies[i];
                                }
                            }
                            string stepDescription = String.Format(Localization.GetString("messageModifiedParameters"), CgTraderWeb.Functions.GetTimestampWithHoursAndMinutes(DateTime.Now), addedFamilies);
                            // When steps is zero, the description is cleared so the first step
                            // starts fresh. Each step is appended after a blank line: "X" plus
                            // step "Y" gives "X\n\nY", and a cleared one gives "\n\nY".
                            if (steps == 0)
                            {
                                currentXmlInformation.ModificationDescription = string.Empty;
                            }
                            currentXmlInformation.ModificationDescription = currentXmlInformation.ModificationDescription + "\n\n" + stepDescription;
                            List<ParameterData> parametersToBeChanged = new List<ParameterData>() { paramData };
                            ReininBrowserData(parametersToBeChanged, currentXmlInformation, false, true, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Opens the family file from the row of the first selected cell and activates it in Revit.
        /// Open failures are reported in an error box.
        /// </summary>
        public override void buttonDrawTable_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
            {
                string currentFamilyPath = dataGridView.SelectedCells[0].OwningRow.Cells[SBGlobalConstants.ColumnName_FullPath].Value.ToString();
                if (!string.IsNullOrEmpty(currentFamilyPath))
                {
                    if (InputOutputUtilities.FileExists(currentFamilyPath) && _docH.UiApp != null)
                    {
                        try
                        {
                            _docH.UiApp.OpenAndActivateDocument(currentFamilyPath);
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message, CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else if (!InputOutputUtilities.FileExists(currentFamilyPath))
                    {
                        // This message appears only when the file is missing; if the file exists
                        // but there is no UI application, the click does nothing.
                        System.Windows.Forms.MessageBox.Show(string.Format(Localization.GetString("messageFileNotFound"), currentFamilyPath), CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the grid's data, exports it to Excel and offers to open the resulting file. It
        /// returns silently when no converter is set. A success event is sent whether or not the
        /// user opens the file. Any exception only sends a failure event, with no message shown.
        /// </summary>
        public override void buttonExport2Excel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dataConverter == null) 
                    return;
                string savingPath = Export.ExportToExcelAndReturnFilePath(_dataConverter.GetData(dataGridView));
                DialogResult dialogResult = MessageBox.Show(Localization.GetString("messageOpenExportedExcelTable"), Localization.GetString("menuItemOpenExportedExcelTable"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                switch (dialogResult)
                {
                    case DialogResult.OK:
                        // Only OK opens the file; Cancel or closing the dialog leaves it unopened.
                        InputOutputUtilities.RunFile(savingPath);
                        break;
                }

                Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormExport2ExcelClick", "None");
            }
            catch (Exception)
            {
                Ga4Helper.SendFailedEventToGa("ModifyFamiliesFormExport2ExcelClick", "None");
            }
        }

        /// <summary>
        /// Requires a bound data source. It builds an empty table with the grid's schema, lets the
        /// import fill it, and copies changed values back into the grid cells. Any exception only
        /// sends a failure event.
        /// </summary>
        public override void buttonImportFromExcel_Click(object sender, EventArgs e)
        {
            if (dataGridView != null && dataGridView.DataSource != null)
            {
                try
                {
                    // The table has the same columns as the grid minus the helper columns, so the
                    // import sees only user-facing columns.
                    DataTable dtForExcel = GetEmptyTable();
                    Import.ImportFromExcel(ref dtForExcel);
                    ChangeValues(dtForExcel);

                    Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormImportFromExcelClick", "None");
                }
                catch (Exception)
                {
                    Ga4Helper.SendFailedEventToGa("ModifyFamiliesFormImportFromExcelClick", "None");
                }
            }
        }

        /// <summary>
        /// DataTable.Clone copies the column structure without rows. Helper columns for paths, type
        /// objects, family parameters and GUID are then dropped. The Contains check avoids the
        /// exception Remove throws for a column that is absent.
        /// </summary>
        private DataTable GetEmptyTable()
        {
            DataTable dtForExcel = ((DataTable)dataGridView.DataSource).Clone();
            List<string> removeColumns = new List<string>();
            removeColumns.Add(SBGlobalConstants.ColumnName_FullPath);
            removeColumns.Add(SBGlobalConstants.ColumnName_PngPath);
            removeColumns.Add(SBGlobalConstants.ColumnName_DwfxPath);
            removeColumns.Add(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo);
            removeColumns.Add(SBGlobalConstants.ColumnName_AGAoType);
            removeColumns.Add(SBGlobalConstants.ColumnName_AGAFamilyParameters);
            removeColumns.Add(SBGlobalConstants.ColumnName_GUID);
            foreach (string removeColumn in removeColumns)
            {
                if (dtForExcel.Columns.Contains(removeColumn))
                {
                    dtForExcel.Columns.Remove(removeColumn);
                }
            }
            return dtForExcel;
        }

        /// <summary>
        /// Matches each grid row with the first imported row that has the same category, family
        /// name and type name. Differing values are written only into editable, non-GUID columns
        /// that also exist in the imported table. Any exception stops the loop silently, so rows
        /// processed before it keep their new values.
        /// </summary>
        private void ChangeValues(DataTable dtForExcel)
        {
            try
            {
                if (dtForExcel != null && dtForExcel.Rows.Count > 0)
                {
                    foreach (DataGridViewRow it in dataGridView.Rows)
                    {
                        // Single quotes are doubled because DataTable.Select expressions delimit
                        // strings with them. For example, Men's Desk becomes 'Men''s Desk'.
                        string whereClause = string.Format("{0} = '{1}' AND {2} = '{3}' AND {4} = '{5}'",
                            SBGlobalConstants.ColumnName_Category, it.Cells[SBGlobalConstants.ColumnName_Category].Value.ToString().Replace("'", "''"),
                            SBGlobalConstants.ColumnName_FamilyName, it.Cells[SBGlobalConstants.ColumnName_FamilyName].Value.ToString().Replace("'", "''"),
                            SBGlobalConstants.ColumnName_TypeName, it.Cells[SBGlobalConstants.ColumnName_TypeName].Value.ToString().Replace("'", "''"));
                        // If the workbook has duplicate rows for one type, only the first match is
                        // used.
                        DataRow dtX = dtForExcel.Select(whereClause).FirstOrDefault();
                        if (dtX != null)
                        {
                            foreach (DataGridViewColumn it2 in dataGridView.Columns)
                            {
                                // Read-only cells and the GUID column are never overwritten from
                                // the workbook.
                                if (it2.Name != SBGlobalConstants.ColumnName_GUID && !it.Cells[it2.Name].ReadOnly)
                                {
                                    // Values are compared as strings, and a cell is assigned only
                                    // when its text differs from the imported text.
                                    if (dtForExcel.Columns.Contains(it2.Name) && dtX[it2.Name].ToString() != it.Cells[it2.Name].Value.ToString())
                                    {
                                        it.Cells[it2.Name].Value = dtX[it2.Name].ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Adds each helper column name to _visibleColumns once, appending new names in a fixed
        /// order. RearrangeParams is added only when at least one loaded family is not Unordered.
        /// UserFamilies.Family must be non-null here, because Any is called on it.
        /// </summary>
        protected void AddSpecialColumns()
        {
            if (_visibleColumns == null)
            {
                _visibleColumns = new List<string>();
            }
            if (!_visibleColumns.Contains(SBGlobalConstants.ColumnName_GUID))
            {
                _visibleColumns.Add(SBGlobalConstants.ColumnName_GUID);
            }
            if (!_visibleColumns.Contains(SBGlobalConstants.ColumnName_FullPath))
            {
                _visibleColumns.Add(SBGlobalConstants.ColumnName_FullPath);
            }
            if (!_visibleColumns.Contains(SBGlobalConstants.ColumnName_PngPath))
            {
                _visibleColumns.Add(SBGlobalConstants.ColumnName_PngPath);
            }
            if (!_visibleColumns.Contains(SBGlobalConstants.ColumnName_DwfxPath))
            {
                _visibleColumns.Add(SBGlobalConstants.ColumnName_DwfxPath);
            }
            if (!_visibleColumns.Contains(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo))
            {
                _visibleColumns.Add(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo);
            }
            if (!_visibleColumns.Contains(SBGlobalConstants.ColumnName_AGAoType))
            {
                _visibleColumns.Add(SBGlobalConstants.ColumnName_AGAoType);
            }

            if (UserFamilies.Family.Any(x => x.ParametersOrderedStatus != ParametersOrderedStatusEnum.Unordered))
            {
                if (!_visibleColumns.Contains(SBGlobalConstants.ColumnName_RearrangeParams))
                {
                    _visibleColumns.Add(SBGlobalConstants.ColumnName_RearrangeParams);
                }
            }
            if (!_visibleColumns.Contains(SBGlobalConstants.ColumnName_AGAFamilyParameters))
            {
                _visibleColumns.Add(SBGlobalConstants.ColumnName_AGAFamilyParameters);
            }
        }
        /// <summary>
        /// When data was modified
        /// </summary>
        public void RefillData(List<oFamily> families)
        {
            // A null list is ignored: the grid is not rebuilt and no progress window is shown.
            if (families != null)
            {
                InitializeData(families);
            }
        }
        /// <summary>
        /// Shows a marquee progress window and collects every parameter name with its data. It then
        /// builds the table and replaces UserFamilies.Family before FillParameters runs. Next it
        /// either initializes the browser or reapplies the configuration, restores the saved tree
        /// state and hides the progress window.
        /// </summary>
        private void InitializeData(List<oFamily> families)
        {
            Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
            Progress.ProgressMargue();

            Dictionary<string, List<ParameterData>> uniqueParameters = null;
            // uniqueParameters is filled by reference and maps each parameter name to all
            // ParameterData found for it across the families.
            oFamilyUtils.GetAllParameterNamesWithAllParameterDataForThem(families, ref uniqueParameters);
            DataTable dt3 = DataManager.BuildDataTableWithoutWorker(new Families() { Family = families }, uniqueParameters, _docH.Doc, FormModifyFamilies.FamilyTypesAndParameters);

            // The old list is cleared only when it is a different instance. Clearing the same
            // instance would empty the families that were just passed in.
            if (UserFamilies.Family != null && !ReferenceEquals(UserFamilies.Family, families))
            {
                UserFamilies.Family.Clear();
            }
            UserFamilies.Family = families;
            FillParameters();
            // Without a configuration controller, the table goes to InitForBrowser. Otherwise it
            // is stored in _dataTable and the current configuration is reapplied to it.
            if (_configurationController == null)
            {
                InitForBrowser(_docH.UiApp, dt3, _controler);
            }
            else
            {
                _dataTable = dt3;
                bool invokeConfiguration = true;
                // During save-as, the configuration is not invoked while the combo box still shows
                // the placeholder prompt. SavingAs is reset afterwards on every pass through this
                // branch.
                if (_xmlController.SavingAs)
                {
                    if (_configurationController.ComboBoxSavedConfiguration.Text.Equals(Localization.GetString("globalCaptionPleaseSelectConfiguration")))
                    {
                        invokeConfiguration = false;
                    }
                }

                _configurationController.InvokeConfiguration(invokeConfiguration);
                _xmlController.SavingAs = false;
            }
            // _treeStates is not cleared here, so a later refill restores the same state unless it
            // has been saved again first.
            if (_treeStates != null)
            {
                TreeViewUtilities.RestoreTreeState(TreeView, _treeStates);
            }

            if (Progress.IsShown)
            {
                Progress.Hide();
            }
        }

        /// <summary>
        /// Returns all selected family paths
        /// </summary>
        private List<string> GetFamilyPathsFromSelectedCells()
        {
            // Returns distinct family paths in the order the selected cells are enumerated. A cell
            // whose path value cannot be cast to string is skipped by the empty catch.
            List<string> families = new List<string>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                try
                {
                    if (cell.OwningRow != null)
                    {
                        string currentFamilyPath = (string)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_FullPath].Value;
                        if (!families.Contains(currentFamilyPath))
                        {
                            families.Add(currentFamilyPath);
                        }
                    }
                }
                catch { }
            }
            return families;
        }
        /// <summary>
        /// Gets all the family types from the selected cells
        /// </summary>
        private Dictionary<string, List<oType>> GetFamilyTypesFromSelectedCells()
        {
            // Groups the type object of each selected cell's row under its family path, skipping
            // blank paths and missing types. Types are not deduplicated: two selected cells in one
            // row add that row's type twice.
            Dictionary<string, List<oType>> familyPathsAndTypes = new Dictionary<string, List<oType>>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                try
                {
                    if (cell.OwningRow != null)
                    {
                        string currentFamilyPath = (string)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_FullPath].Value;
                        oType currentFamilyType = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAoType].Value as oType;
                        if (currentFamilyType != null && !string.IsNullOrWhiteSpace(currentFamilyPath))
                        {
                            if (!familyPathsAndTypes.ContainsKey(currentFamilyPath))
                            {
                                familyPathsAndTypes.Add(currentFamilyPath, new List<oType>());
                            }
                            familyPathsAndTypes[currentFamilyPath].Add(currentFamilyType);
                        }
                    }
                }
                catch { }
            }
            return familyPathsAndTypes;
        }
        /// <summary>
        /// Gets the family paths and the family type names from the selected cells
        /// </summary>
        private Dictionary<string, List<string>> GetFamilyPathsAndTypeNamesFromSelectedCells()
        {
            // A path key is added even when the row's type info is null, so a path can map to an
            // empty list. Type names are kept once per path.
            Dictionary<string, List<string>> ret = new Dictionary<string, List<string>>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                try
                {
                    if (cell.OwningRow != null)
                    {
                        string currentFamilyPath = (string)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_FullPath].Value;
                        if (!ret.ContainsKey(currentFamilyPath))
                        {
                            ret.Add(currentFamilyPath, new List<string>());
                        }
                        FamilyTypeInfo currentFamilyTypeInfo = (FamilyTypeInfo)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;
                        if (currentFamilyTypeInfo != null)
                        {
                            if (!ret[currentFamilyPath].Contains(currentFamilyTypeInfo.typeName))
                            {
                                ret[currentFamilyPath].Add(currentFamilyTypeInfo.typeName);
                            }
                        }
                    }
                }
                catch { }
            }
            return ret;
        }
        private List<FamilyTypeInfo> GetFamilyTypeInfos()
        {
            // Collects each distinct type info, where distinctness is the pair of filePath and
            // typeName. Cells that throw are skipped.
            List<FamilyTypeInfo> ret = new List<FamilyTypeInfo>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                try
                {
                    if (cell.OwningRow != null)
                    {
                        FamilyTypeInfo typeInfo = (FamilyTypeInfo)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;
                        if (typeInfo != null && !ret.Any(x => x.filePath == typeInfo.filePath && x.typeName == typeInfo.typeName))
                        {
                            ret.Add(typeInfo);
                        }
                    }
                }
                catch { }
            }
            return ret;
        }
        /// <summary>
        /// Returns the distinct, non-blank formulas of the parameters in the selected cells that
        /// are determined by a formula. selectedParameter is set to the last matched parameter and
        /// is left unchanged when no cell matches. This method has no try/catch, so a failing cell
        /// throws to the caller.
        /// </summary>
        private List<string> GetFormulasFromSelectedCells(ref ParameterData selectedParameter)
        {
            List<string> ret = new List<string>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                FamilyTypeInfo fti = (FamilyTypeInfo)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;
                if (fti != null)
                {
                    ParameterData parameterData = fti.typeParamsCurrent.Find(p => p.ParameterName == cell.OwningColumn.Name || p.ParameterNameGuid == cell.OwningColumn.Name);
                    if (parameterData != null)
                    {
                        selectedParameter = parameterData;
                        if (selectedParameter.IsDeterminedByFormula && !string.IsNullOrWhiteSpace(selectedParameter.Formula) && !ret.Contains(selectedParameter.Formula))
                        {
                            ret.Add(selectedParameter.Formula);
                        }
                    }
                }
            }
            if (ret != null && ret.Count > 0)
            {
                // Sorting uses the default string comparer, so the list order does not depend on
                // the order of the selected cells.
                ret = ret.OrderBy(x => x).ToList();
            }
            return ret;
        }
        /// <summary>
        /// Returns the distinct, non-blank values of the parameters in the selected cells. As in
        /// the formula method, each parameter is matched by column name or GUID.
        /// </summary>
        private List<string> GetValuesFromSelectedCells()
        {
            List<string> ret = new List<string>();
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                FamilyTypeInfo fti = (FamilyTypeInfo)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;
                if (fti != null)
                {
                    ParameterData parameterData = fti.typeParamsCurrent.Find(p => p.ParameterName == cell.OwningColumn.Name || p.ParameterNameGuid == cell.OwningColumn.Name);
                    if (parameterData != null && !string.IsNullOrWhiteSpace(parameterData.ParameterValue) && !ret.Contains(parameterData.ParameterValue))
                    {
                        ret.Add(parameterData.ParameterValue);
                    }
                }
            }
            if (ret != null && ret.Count > 0)
            {
                // The sort is textual, not numeric: "10" and "2" are returned as "10", "2".
                ret = ret.OrderBy(x => x).ToList();
            }
            return ret;
        }
    }
}
