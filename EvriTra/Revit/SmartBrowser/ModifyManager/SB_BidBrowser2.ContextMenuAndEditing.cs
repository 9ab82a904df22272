/*
 * Keeps the family grid of a modification job in step with the job's family objects. Cell edits
 * and Copy Value go through SetParameterValue and DescribeStep, which update the parameter, the
 * cell, the table row and the description without rebuilding the grid. The family and parameter
 * menu handlers change the families, then call FinishFamilyChanges, which rewrites the table rows
 * of each changed family and calls ReininBrowserData to rebuild columns and grid while keeping the
 * tree state and the rows shown. The steps counter is shared by these paths: while it is 0 the
 * description still holds earlier notes, which the first described step clears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using EvriTra.ElementExtentions;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.CgTraderWeb;
using EvriTra.Revit.SmartBrowser.Interfaces;
using EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.ViewModels;
using EvriTra.Revit.SmartBrowser.ModifyManager.RearrangeParameters.Views;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    /// <summary>
    /// The family grid of a modification job: its construction and wiring, the state it keeps, the
    /// editing of values in the cells and the context-menu handlers the other pieces name. Every
    /// change is made on the job's families (UserFamilies), noted in the job's description and shown
    /// again in the grid; the family files change only when the job is applied.
    /// </summary>
    public partial class SB_BidBrowser2 : BidBrowserModify2
    {
        #region FIELDS
        private IContainer components;
        /// <summary>
        /// Column names that the handlers read row objects and keys from: the row GUID, file paths,
        /// the original family, its type, the type info and the family parameter list.
        /// </summary>
        private List<string> _hiddenColumns = new List<string>()
        {
            SBGlobalConstants.ColumnName_GUID,
            SBGlobalConstants.ColumnName_FullPath,
            SBGlobalConstants.ColumnName_PngPath,
            SBGlobalConstants.ColumnName_DwfxPath,
            SBGlobalConstants.ColumnName_AGAOriginalFamily,
            SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo,
            SBGlobalConstants.ColumnName_AGAoType,
            SBGlobalConstants.ColumnName_AGAFamilyParameters
        };
        /// <summary>
        /// The parameters chosen as grid columns; ReininBrowserData adds newly created parameters
        /// to it, saves it and builds _visibleColumns from its names.
        /// </summary>
        private List<ParameterInfo> _selectedParametersInfoList;
        public Dictionary<string, ParameterInfo> allParameters;
        public Dictionary<string, ParameterInfo> commonParameters;
        /// <summary>
        /// Tree expansion saved by ReininBrowserData before a rebuild and restored after it.
        /// </summary>
        private Dictionary<string, TreeState> _treeStates;
        private ConfigController _configurationController;
        private IDataConverter _dataConverter;
        /// <summary>
        /// Parameter data grouped under parameter names.
        /// </summary>
        private Dictionary<string, List<ParameterData>> _parameterNamesWithAllData;

        private ToolStripMenuItem menuItemAddClassification;
        private ToolStripMenuItem menuItemModifyCategory;
        private ToolStripMenuItem menuItemDeleteFamily;
        private ToolStripMenuItem menuItemAddSubCategories;
        private ToolStripMenuItem menuItemAddNewType;
        private ToolStripMenuItem menuItemRenameTypeNameByConfiguration;
        private ToolStripMenuItem menuItemDeleteType;
        private ToolStripMenuItem menuItemSortMark;
        private ToolStripMenuItem menuItemCreateSharedParameters;
        private ToolStripMenuItem menuItemCreateFamilyParameters;
        private ToolStripMenuItem menuItemAddSelectedParameters;
        private ToolStripMenuItem menuItemRearrangeParameter;
        private ToolStripMenuItem menuItemAddFormula;
        private ToolStripMenuItem menuItemTooltip;
        private ToolStripMenuItem menuItemLockParameter;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// The job file the grid edits.
        /// </summary>
        public string OriginalFilePath { get; set; }

        public ConfigController ConfigurationController
        {
            get { return _configurationController; }
            set { _configurationController = value; }
        }

        public XMLController XmlController
        {
            get { return _xmlController; }
            set { _xmlController = value; }
        }

        /// <summary>
        /// Gives the grid's rows for the Excel export.
        /// </summary>
        public IDataConverter DataConverter
        {
            get { return _dataConverter; }
            set { _dataConverter = value; }
        }

        /// <summary>
        /// Numbers the selected library elements (Sort Mark); without it the item stays disabled.
        /// </summary>
        public ILibraryElements LibraryElements { get; set; }
        #endregion

        /// <summary>
        /// _currentDataGridRows must exist before any handler runs, since ReininBrowserData and
        /// FinishFamilyChanges work on it; the events hooked here route sorting, cell edits,
        /// configuration and menu opening to this class.
        /// </summary>
        public SB_BidBrowser2()
            : base()
        {
            InitializeComponent();
            _currentDataGridRows = new HashSet<string>();
            AddNewMenuItems();
            GenericButton.Click += SelectParameters_Click;
            DataSourceChanged += SB_BidBrowser2_DataSourceChanged;
            dataGridView.Sorted += dataGridView_Sorted;
            dataGridView.CellEndEdit += dataGridView_CellEndEdit;
            BeforeConfigure += bidBrowser_BeforeConfigure;
            AfterConfigure += bidBrowser_AfterConfigure;
            cmGrid.Opening += cmGrid_Opening;
        }

        #region CONTEXT MENU
        /// <summary>
        /// Enables each item for the cells selected when the menu opens.
        /// </summary>
        private void cmGrid_Opening(object sender, CancelEventArgs e)
        {
            // An exception while enabling items is swallowed, so the menu still opens with the
            // items set up to that point.
            try
            {
                // GetSelectedRows gives null on failure; the empty list keeps the Manage calls
                // from receiving null.
                List<DataGridViewRow> selectedRows = GetSelectedRows() ?? new List<DataGridViewRow>();
                List<DataGridViewColumn> selectedColumns = GetSelectedColumns();
                ManageCopyValueMenuItem(selectedColumns);
                ManageChangeFormulaMenuItem(selectedRows, selectedColumns);
                ManageRemoveFormulaMenuItem(selectedRows, selectedColumns);
                ManageConvertToSharedParametersItem(selectedRows, selectedColumns);
                ManageDeleteParameterMenuItem(selectedRows, selectedColumns);
                ManageReplaceParameterMenuItems(selectedRows, selectedColumns);
                ManageModifyParameterMenuItem(selectedColumns);
                ManageRenameParametersMenuItem();
                ManageTooltipMenuItem();
                ManageAddSelectedParametersMenuItem();
                ManageRearrangeParametersMenuItem();
                ManageCreateFamilyParametersMenuItem();
                ManageCreateSharedParametersMenuItem();
                ManageDeleteTypeMenuItem(selectedRows);
                ManageRenameTypeAndDeleteTypeMenuItems(selectedRows);
                ManageRenameTypeByConfiguration(selectedColumns);
                ManageAddNewTypeMenuItem(selectedRows);
                ManageDeleteFamilyMenuItem();
                ManageAddSubcategoriesMenuItem();
                MangeRenameFamilyMenuItem(selectedRows);
                // These items need only a selection; Add Formula and Lock Parameter also need
                // exactly one column, e.g. cells in the Width and Height columns disable both, and
                // Sort Mark also needs LibraryElements.
                bool anyCell = dataGridView.SelectedCells.Count > 0;
                menuItemAddClassification.Enabled = anyCell;
                menuItemModifyCategory.Enabled = anyCell;
                menuItemAddFormula.Enabled = anyCell && selectedColumns.Count == 1;
                menuItemLockParameter.Enabled = anyCell && selectedColumns.Count == 1;
                menuItemSortMark.Enabled = anyCell && LibraryElements != null;
            }
            catch
            {
            }
        }
        #endregion

        #region SELECTION
        public List<DataGridViewRow> GetSelectedRows()
        {
            try
            {
                // Distinct because several selected cells of one row give the same row; the order
                // follows SelectedCells, not row order, so rows[0] in callers is the first row in
                // that order.
                return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct().ToList();
            }
            catch
            {
                // Null rather than an empty list on failure; callers replace it with an empty
                // list.
                return null;
            }
        }

        public List<DataGridViewColumn> GetSelectedColumns()
        {
            // Distinct columns; callers compare the count with 1 to require a single parameter
            // column.
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningColumn).Distinct().ToList();
        }

        /// <summary>
        /// The parameter a cell shows: the type's (by name or name with GUID), else the family's.
        /// </summary>
        private ParameterData ExtractParameterDataFromCell(DataGridViewCell cell, out FamilyTypeInfo familyTypeInfo)
        {
            // The row's type info is read from its own column; rows without one give null and go
            // straight to the family parameters.
            familyTypeInfo = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value as FamilyTypeInfo;
            string columnName = cell.OwningColumn.Name;
            // A column is named either by the parameter name or by its GUID-qualified name, so
            // both are tried on the type's current parameters.
            ParameterData parameterData = familyTypeInfo?.typeParamsCurrent?.Find(p => p.ParameterName == columnName || p.ParameterNameGuid == columnName);
            if (parameterData == null)
            {
                // Family parameters are matched by plain name only; the result is null when
                // neither list has a match.
                List<ParameterData> familyParameters = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                parameterData = familyParameters?.Find(p => p.ParameterName == columnName);
            }
            return parameterData;
        }

        private static oFamily GetFamilyOfRow(DataGridViewRow row)
        {
            // Null for rows without a family object; callers skip those.
            return row.Cells[SBGlobalConstants.ColumnName_AGAOriginalFamily].Value as oFamily;
        }

        private List<oFamily> GetSelectedFamilies()
        {
            // Distinct keeps a family once when several of its type rows are selected.
            return (GetSelectedRows() ?? new List<DataGridViewRow>()).Select(GetFamilyOfRow).Where(f => f != null).Distinct().ToList();
        }
        #endregion

        #region EDITING VALUES
        /// <summary>
        /// A value typed in a parameter cell becomes the parameter's new value, marked as changed.
        /// </summary>
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report index -1 and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // Convert.ToString gives an empty string for a null or DBNull cell, which
            // SetParameterValue then treats the same as an empty parameter value.
            string newValue = Convert.ToString(cell.Value);
            List<string> changed = new List<string>();
            // Only a real change is described and recoloured; typing the same value again leaves
            // the description and the steps count as they were.
            if (SetParameterValue(cell, newValue, changed))
            {
                DescribeStep("messageChangedParameterValues", changed);
                ColorCells(e.RowIndex);
            }
        }

        /// <summary>
        /// Sets the value of the parameter the cell shows; false when the cell shows no parameter, a
        /// read-only one or the same value.
        /// </summary>
        private bool SetParameterValue(DataGridViewCell cell, string newValue, List<string> changed)
        {
            // Null and empty count as the same value, so clearing an already empty value is no
            // change; e.g. value null and newValue "" gives "" == "" and returns false.
            ParameterData parameterData = ExtractParameterDataFromCell(cell, out FamilyTypeInfo familyTypeInfo);
            if (parameterData == null || parameterData.isReadOnly || (parameterData.ParameterValue ?? string.Empty) == (newValue ?? string.Empty))
            {
                return false;
            }
            parameterData.ParameterValue = newValue;
            // A parameter untouched so far has no state; one is created with status oldParameter
            // before its changedValue flag is set.
            if (parameterData.parameterState == null)
            {
                parameterData.parameterState = new ParamInfoForModifyState { parameterStatus = ActionStatus.oldParameter };
            }
            parameterData.parameterState.changedValue = true;
            // After a direct edit the cell already holds the value and is not reassigned; Copy
            // Value passes cells that still show the old value, so they are written here.
            if (cell.Value?.ToString() != newValue)
            {
                cell.Value = newValue;
            }
            // The bound row is a DataRowView; the row FindOriginalRow returns for it gets the
            // value too, but only when it exists and has this column.
            DataRow original = FindOriginalRow(((DataRowView)cell.OwningRow.DataBoundItem).Row);
            if (original != null && original.Table.Columns.Contains(cell.OwningColumn.Name))
            {
                original[cell.OwningColumn.Name] = newValue;
            }
            // A description line such as "Door : 900x2100 : Width = 950", with empty names where
            // the row has no type info.
            changed.Add((familyTypeInfo?.familyName ?? string.Empty) + " : " + (familyTypeInfo?.typeName ?? string.Empty) + " : " + parameterData.ParameterName + " = " + newValue);
            return true;
        }

        /// <summary>
        /// Adds a dated line for the step to the job's description (the first step replaces the
        /// earlier notes) and counts the step.
        /// </summary>
        private void DescribeStep(string messageKey, List<string> lines)
        {
            // Without a controller or without lines nothing is recorded and the step is not
            // counted.
            if (_xmlController == null || lines.Count == 0)
            {
                return;
            }
            // The description is edited on a duplicate, or on a new XmlInformation when
            // duplication gives null, and the result is assigned back to the controller as a
            // whole.
            XmlInformation xmlInformation = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation) ?? new XmlInformation();
            // With steps still 0 the earlier notes are dropped, so the description starts with
            // this step's entry.
            if (steps == 0)
            {
                xmlInformation.ModificationDescription = string.Empty;
            }
            // The localized message takes the timestamp as its first argument and the lines joined
            // by newlines as its second.
            xmlInformation.ModificationDescription += "\n\n" + string.Format(Localization.GetString(messageKey), Functions.GetTimestampWithHoursAndMinutes(DateTime.Now, false), string.Join("\n", lines));
            _xmlController.XmlInformation = xmlInformation;
            steps++;
        }
        #endregion

        #region BROWSER DATA
        /// <summary>
        /// Shows the grid again after a change: the job's new description, the added parameters among
        /// the chosen columns, the table rebuilt from the families when refill is set (else the table
        /// as updated), the tree as it was and, with keepRows, the rows shown before.
        /// </summary>
        private void ReininBrowserData(List<ParameterData> addedParameters, XmlInformation xmlInformation, bool refill, bool keepTreeState, bool keepRows)
        {
            // The refresh counts as a step, so once FinishFamilyChanges has cleared the earlier
            // notes, later steps append to the description.
            steps++;
            if (xmlInformation != null && _xmlController != null)
            {
                _xmlController.XmlInformation = xmlInformation;
            }
            if (addedParameters != null && addedParameters.Count > 0)
            {
                // One ParameterData per name is converted, e.g. Width added to three types gives
                // one entry for the column list.
                List<ParameterInfo> convertedParameters = ParameterDataUtils.ConvertParameterDataToParameterInfo(addedParameters.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList());
                if (convertedParameters != null && convertedParameters.Count > 0)
                {
                    AddNewParametersToExistingSelectedParameters(convertedParameters);
                    SaveSelectedParameters(_selectedParametersInfoList);
                }
            }
            if (keepTreeState)
            {
                // Saved before the grid is rebuilt below and restored at the end.
                _treeStates = TreeViewUtilities.SaveTreeState(treeView);
            }
            if (keepRows)
            {
                // Records the GUIDs of the rows shown now, so the rebuilt grid can be filtered
                // back to them.
                CollectCurrentGridRowsGUIDS();
                // GUIDs present in the table but not among the shown rows; empty GUIDs are
                // skipped.
                foreach (string guid in _dataTable.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[SBGlobalConstants.ColumnName_GUID])).Where(g => !_currentDataGridRows.Contains(g) && g.Length > 0).ToList())
                {
                    // Rows the change added (a new type) are shown with the rest of their family.
                    string path = guid.Substring(0, Math.Max(0, guid.LastIndexOf('|')));
                    // The GUID up to its last '|' is the family part; e.g. "lib|Doors|TypeB" gives
                    // "lib|Doors" and is kept only if a shown GUID starts with "lib|Doors|". A
                    // GUID without '|' gives an empty part and matches only shown GUIDs starting
                    // with "|".
                    if (_currentDataGridRows.Any(g => g.StartsWith(path + "|")))
                    {
                        _currentDataGridRows.Add(guid);
                    }
                }
            }
            // Refill rebuilds the table from the job's families; otherwise the table as already
            // updated is bound again with the chosen parameter columns and the special columns.
            if (refill)
            {
                RefillData(UserFamilies.Family);
            }
            else
            {
                FillParameters();
                if (_selectedParametersInfoList != null)
                {
                    _visibleColumns = new List<string>(_selectedParametersInfoList.Select(x => x.Name));
                }
                AddSpecialColumns();
                Init(_docH.UiApp, _dataTable, _visibleColumns, _controler);
            }
            // Run after the rebuild, so the new grid shows only the collected rows.
            if (keepRows)
            {
                FilterRowsByCollectedGUIDS();
            }
            // Restored only when a state was saved above.
            if (keepTreeState && _treeStates != null)
            {
                TreeViewUtilities.RestoreTreeState(treeView, _treeStates);
            }
        }

        /// <summary>
        /// Marks the parameter of each selected column in every type of the selected families and
        /// shows the grid again; the description lists "family -> parameter".
        /// </summary>
        private void MarkSelectedParameters(string messageKey, Func<ParameterData, bool> mark)
        {
            // lines keeps each "family -> parameter" once, though cells of several type rows can
            // name the same parameter.
            List<string> lines = new List<string>();
            HashSet<oFamily> changedFamilies = new HashSet<oFamily>();
            // Each selected cell gives a family by its row and a parameter by its column; every
            // type of that family is searched, not only the row's type, and cells from several
            // rows of one family repeat the pass over the same parameters.
            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                oFamily family = GetFamilyOfRow(cell.OwningRow);
                string columnName = cell.OwningColumn.Name;
                if (family?.Types == null)
                {
                    continue;
                }
                // Type parameters and the family parameters both match by plain or GUID-qualified
                // name.
                foreach (ParameterData parameterData in family.Types.Where(t => t?.Parameters != null).SelectMany(t => t.Parameters)
                                                              .Concat(family.FamilyParameters ?? new List<ParameterData>())
                                                              .Where(p => p.ParameterName == columnName || p.ParameterNameGuid == columnName))
                {
                    // The state is created before mark runs, so the callbacks can set flags on it
                    // without a null check.
                    if (parameterData.parameterState == null)
                    {
                        parameterData.parameterState = new ParamInfoForModifyState { parameterStatus = ActionStatus.oldParameter };
                    }
                    // mark returns false to skip a parameter, e.g. a non-shared one for Replace;
                    // only true adds the family to the refresh and the line to the description.
                    if (mark(parameterData))
                    {
                        changedFamilies.Add(family);
                        string line = family.FamilyName + " -> " + parameterData.ParameterName;
                        if (!lines.Contains(line))
                        {
                            lines.Add(line);
                        }
                    }
                }
            }
            FinishFamilyChanges(messageKey, changedFamilies, lines);
        }

        private void FinishFamilyChanges(string messageKey, IEnumerable<oFamily> changedFamilies, List<string> lines)
        {
            // With no lines there is no table update, no description and no refresh, so steps
            // stays as it is.
            if (lines.Count == 0)
            {
                return;
            }
            foreach (oFamily family in changedFamilies)
            {
                // Rewrites the table rows of each changed family from its objects; the shown-row
                // set is passed by reference along with the table.
                DataManager.UpdateDataTableEntries(ref _dataTable, family, _docH.Doc, UserFamilies, ref _currentDataGridRows);
            }
            // The description is built here the same way as in DescribeStep, but ReininBrowserData
            // assigns it to the controller and counts the step.
            XmlInformation xmlInformation = XMLInformationUtils.DublicateXMLInformation(_xmlController.XmlInformation) ?? new XmlInformation();
            if (steps == 0)
            {
                xmlInformation.ModificationDescription = string.Empty;
            }
            xmlInformation.ModificationDescription += "\n\n" + string.Format(Localization.GetString(messageKey), Functions.GetTimestampWithHoursAndMinutes(DateTime.Now, false), string.Join("\n", lines));
            // No new columns and no refill; the tree state and the rows shown are kept.
            ReininBrowserData(null, xmlInformation, false, true, true);
        }

        private string AskForValue(string captionKey, string value)
        {
            // Gives null when the dialog is not closed with OK, and each caller stops on null; OK
            // can still return an empty string.
            using (FormGetValue formGetValue = new FormGetValue(Localization.GetString(captionKey), typeof(string)))
            {
                formGetValue.TexBoxValue.Text = value ?? string.Empty;
                return formGetValue.ShowDialog() == DialogResult.OK ? formGetValue.ReturnValue : null;
            }
        }
        #endregion

        #region MENU HANDLERS
        /// <summary>
        /// The value of the first selected cell goes to the other selected cells of its column.
        /// </summary>
        private void menuItemCopyValue_Click(object sender, EventArgs e)
        {
            // With one cell there is nothing to copy to.
            if (dataGridView.SelectedCells.Count < 2)
            {
                return;
            }
            // The current cell is the source when there is one, else the first selected cell; e.g.
            // three Width cells selected with the current one holding 950 give the other two 950.
            DataGridViewCell source = dataGridView.CurrentCell ?? dataGridView.SelectedCells[0];
            string value = Convert.ToString(source.Value);
            List<string> changed = new List<string>();
            // Cells of other columns and read-only cells are left out; ToList fixes the set before
            // any value changes.
            foreach (DataGridViewCell cell in dataGridView.SelectedCells.Cast<DataGridViewCell>().Where(c => c != source && c.OwningColumn == source.OwningColumn && !c.ReadOnly).ToList())
            {
                SetParameterValue(cell, value, changed);
            }
            if (changed.Count > 0)
            {
                DescribeStep("messageChangedParameterValues", changed);
                ColorCells(-1);
            }
        }

        /// <summary>
        /// Sets the OmniClass classification of the selected families.
        /// </summary>
        private void menuItemAddClassification_Click(object sender, EventArgs e)
        {
            List<oFamily> families = GetSelectedFamilies();
            // The first selected family's title is offered as the default, and the value given
            // goes to every selected family; with no family there is no dialog.
            string value = families.Count > 0 ? AskForValue("menuItemAddClassification", families[0].OmniclassTitle) : null;
            if (value == null)
            {
                return;
            }
            foreach (oFamily family in families)
            {
                family.OmniclassTitle = value;
            }
            FinishFamilyChanges("messageModifiedFamilies", families, families.Select(f => f.FamilyName + " -> " + value).ToList());
        }

        private void menuItemDeleteFamily_Click(object sender, EventArgs e)
        {
            List<oFamily> families = GetSelectedFamilies();
            // No selected family or a No answer ends without a change.
            if (families.Count == 0 || MessageBox.Show(Localization.GetString("messageAreYouSureDeleteFamilies"), Common.CurrentComponent.Component?.DisplayName,
                                                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            foreach (oFamily family in families)
            {
                // Families are only given the Delete action here; the status object is created
                // when absent.
                if (family.FamilyStatus == null)
                {
                    family.FamilyStatus = new FamilyAndTypeInfo();
                }
                family.FamilyStatus.action = ActionStatus.Delete;
            }
            FinishFamilyChanges("messageDeletedFamilies", families, families.Select(f => f.FamilyName).ToList());
        }

        /// <summary>
        /// Sub-categories (separated by ";") to create in the selected families.
        /// </summary>
        private void menuItemAddSubCategories_Click(object sender, EventArgs e)
        {
            List<oFamily> families = GetSelectedFamilies();
            string value = families.Count > 0 ? AskForValue("menuItemAddSubCategories", string.Empty) : null;
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }
            // Empty pieces are dropped, e.g. " Doors ; ;Frame" gives Doors and Frame.
            List<string> names = value.Split(';').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            foreach (oFamily family in families)
            {
                if (family.SubCategoriesForCreation == null)
                {
                    family.SubCategoriesForCreation = new SubcategoryCollection();
                }
                // Names already listed for creation in a family are not added twice.
                foreach (string name in names.Where(n => !family.SubCategoriesForCreation.Subcategories.Contains(n)))
                {
                    family.SubCategoriesForCreation.Subcategories.Add(name);
                }
            }
            FinishFamilyChanges("messageAddedSubCategories", families, families.Select(f => f.FamilyName + " -> " + string.Join(", ", names)).ToList());
        }

        /// <summary>
        /// A new type in each selected family, a copy of the selected type under the name given.
        /// </summary>
        private void menuItemAddNewType_Click(object sender, EventArgs e)
        {
            List<DataGridViewRow> rows = GetSelectedRows() ?? new List<DataGridViewRow>();
            // The type of the first row in selection order is the dialog default; without a type
            // there is no dialog.
            oType selectedType = rows.Count > 0 ? rows[0].Cells[SBGlobalConstants.ColumnName_AGAoType].Value as oType : null;
            string name = selectedType != null ? AskForValue("menuItemAddNewType", selectedType.Name) : null;
            if (name == null)
            {
                return;
            }
            // The trimmed name is checked; an invalid name ends here without a change.
            if (!FamilySymbolUtilities.CheckForValidName(name.Trim(), true, Localization.GetString("messageEmptyName"), Localization.GetString("messageValidSymbols")))
            {
                return;
            }
            List<string> lines = new List<string>();
            List<oFamily> changedFamilies = new List<oFamily>();
            // One row per family: the first selected row of each family gives the type to copy, so
            // selecting two types of one family adds one copy, of the first.
            foreach (DataGridViewRow row in rows.GroupBy(GetFamilyOfRow).Select(g => g.First()))
            {
                oFamily family = GetFamilyOfRow(row);
                oType sourceType = row.Cells[SBGlobalConstants.ColumnName_AGAoType].Value as oType;
                if (family == null || sourceType == null)
                {
                    continue;
                }
                // The copy is built through XML serialization, so its objects are separate from
                // the source type's.
                oType newType = EvriTra.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(sourceType);
                string newName = name.Trim();
                // A number is added when needed to keep the name unique among the family's types,
                // so the name in the lines can differ between families.
                oTypeUtils.CorrectNameByAddingNumber(ref newName, family.Types);
                newType.Name = newName;
                // A new status replaces the copied one and marks the type with AddType.
                newType.TypeStatus = new FamilyAndTypeInfo { action = ActionStatus.AddType };
                family.Types.Add(newType);
                changedFamilies.Add(family);
                lines.Add(family.FamilyName + " : " + newName);
            }
            FinishFamilyChanges("messageAddedTypes", changedFamilies, lines);
        }

        /// <summary>
        /// Numbers the selected elements by the Sort Mark parameter of the selected cell.
        /// </summary>
        private async void menuItemSortMark_Click(object sender, EventArgs e)
        {
            // Nothing happens without LibraryElements or a selection.
            if (LibraryElements == null || dataGridView.SelectedCells.Count == 0)
            {
                return;
            }
            // The first selected cell gives the parameter and its type info; either can be null.
            ParameterData sortMarkParameter = ExtractParameterDataFromCell(dataGridView.SelectedCells[0], out FamilyTypeInfo familyTypeInfo);
            await LibraryElements.RenumberLibraryElements(sortMarkParameter, familyTypeInfo, dataGridView);
        }

        /// <summary>
        /// The parameters of the selected columns become shared ones, as with Convert to Shared.
        /// </summary>
        private void menuItemCreateSharedParameters_Click(object sender, EventArgs e)
        {
            menuItemConvertToSharedParameters_Click(sender, e);
        }

        /// <summary>
        /// The parameters of the selected columns are added to the selected families' types that lack
        /// them (with the value of the type that has them).
        /// </summary>
        private void menuItemAddSelectedParameters_Click(object sender, EventArgs e)
        {
            // One source per parameter name among the selected cells' parameters, e.g. Width cells
            // of two types give one Width.
            List<ParameterData> sourceParameters = dataGridView.SelectedCells.Cast<DataGridViewCell>()
                .Select(c => ExtractParameterDataFromCell(c, out FamilyTypeInfo _)).Where(p => p != null)
                .GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
            List<string> lines = new List<string>();
            List<oFamily> changedFamilies = new List<oFamily>();
            foreach (oFamily family in GetSelectedFamilies())
            {
                foreach (ParameterData source in sourceParameters)
                {
                    bool added = false;
                    // Types that already have a parameter of this name are left as they are.
                    foreach (oType type in family.Types.Where(t => t.Parameters.All(p => p.ParameterName != source.ParameterName)))
                    {
                        // Each type gets its own copy, so a change to one type's parameter leaves
                        // the others as they are.
                        ParameterData copy = EvriTra.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(source);
                        // Shared copies get FormulaRemove as status and others FormulaAdd; every
                        // copy is flagged as new.
                        copy.parameterState = new ParamInfoForModifyState { parameterStatus = copy.isShared ? ActionStatus.FormulaRemove : ActionStatus.FormulaAdd, newParameter = true };
                        type.Parameters.Add(copy);
                        added = true;
                    }
                    // A line is added for each parameter a family received, and the family enters
                    // changedFamilies once.
                    if (added)
                    {
                        lines.Add(family.FamilyName + " -> " + source.ParameterName);
                        if (!changedFamilies.Contains(family))
                        {
                            changedFamilies.Add(family);
                        }
                    }
                }
            }
            FinishFamilyChanges("messageAddedFamilyParameters", changedFamilies, lines);
        }

        /// <summary>
        /// Changes the group of the selected parameter (its type of data stays).
        /// </summary>
        private void menuItemChangeParameterTypeAndGroup_Click(object sender, EventArgs e)
        {
            // The first selected cell's group is the default; the group given goes to every
            // parameter MarkSelectedParameters finds.
            ParameterData first = dataGridView.SelectedCells.Count > 0 ? ExtractParameterDataFromCell(dataGridView.SelectedCells[0], out FamilyTypeInfo _) : null;
            string group = first != null ? AskForValue("menuItemChangeParameterTypeAndGroup", first.ParameterGroup) : null;
            if (string.IsNullOrWhiteSpace(group))
            {
                return;
            }
            MarkSelectedParameters("messageModifiedParameters", p =>
            {
                p.ParameterGroup = group;
                p.parameterState.modified = true;
                return true;
            });
        }

        /// <summary>
        /// Opens the order of the family parameters for rearranging; the order chosen is written into the
        /// family file the selected rows show (the menu item is enabled only when there is one) and kept in the job.
        /// </summary>
        private void menuItemRearrangeParameter_Click(object sender, EventArgs e)
        {
            // Only the first selected family is rearranged.
            List<oFamily> families = GetSelectedFamilies().Take(1).ToList();
            // The file to write is read from the row of the first selected cell.
            string filePath = (string)dataGridView.SelectedCells[0].OwningRow.Cells[SBGlobalConstants.ColumnName_FullPath].Value;
            foreach (oFamily family in families)
            {
                // The window starts with the family's parameters in their current order.
                DragDropListingViewModel viewModel = new DragDropListingViewModel(family.FamilyParameters);
                // Cancel or closing the window (false or null) leaves the family and the file
                // untouched.
                if (new RearrangeParametersWindow(viewModel).ShowDialog() != true)
                {
                    return;
                }
                // The family's list is replaced by the same ParameterData objects in the new
                // order.
                family.FamilyParameters = viewModel.FamilyParameters.Select(p => p.Parameter).ToList();
                // The file is written at once, with the order given by parameter names.
                ReorderParametersInFile(filePath, family.FamilyParameters.Select(p => p.ParameterName).ToList());
                // These three order flags are set together.
                family.ParametersOrderEnabled = true;
                family.ParametersOrdered = true;
                family.ParametersOrderedStatus = ParametersOrderedStatusEnum.Ordered;
            }
            // The description uses the column caption with its line breaks replaced by spaces.
            FinishFamilyChanges("messageModifiedFamilies", families, families.Select(f => f.FamilyName + " -> " + SBGlobalConstants.ColumnName_RearrangeParams.Replace(Environment.NewLine, " ")).ToList());
        }

        /// <summary>
        /// Puts the family file's parameters in the given order of names; parameters not named keep their order after them.
        /// </summary>
        private void ReorderParametersInFile(string filePath, List<string> order)
        {
            // Opens the family file as a separate document of the Revit application.
            Autodesk.Revit.DB.Document document = _docH.UiApp.Application.OpenDocumentFile(filePath);
            try
            {
                Autodesk.Revit.DB.FamilyManager familyManager = document.FamilyManager;
                List<Autodesk.Revit.DB.FamilyParameter> parameters = familyManager.GetParameters()
                    .OrderBy(p => order.IndexOf(p.Definition.Name) is int index && index >= 0 ? index : int.MaxValue).ToList();
                using (Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(document, Localization.GetString("ColumnName_RearrangeParams", "Rearrange parameters")))
                {
                    // ReorderParameters changes the document, so it runs inside a started
                    // transaction that is committed before saving.
                    transaction.Start();
                    familyManager.ReorderParameters(parameters);
                    transaction.Commit();
                }
                // Saved before the finally block closes the document without saving again.
                document.Save();
            }
            finally
            {
                // Closed in every case, also when the reorder or the save throws.
                document.Close(false);
            }
        }

        private void menuItemDeleteParameter_Click(object sender, EventArgs e)
        {
            // A No answer ends without a change.
            if (MessageBox.Show(Localization.GetString("messageAreYouSureDeleteParameters"), Common.CurrentComponent.Component?.DisplayName,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // Apply collects parameters of this status for removal.
            MarkSelectedParameters("messageDeletedParameters", p =>
            {
                p.parameterState.parameterStatus = ActionStatus.ParameterTypeChanged;
                return true;
            });
        }

        /// <summary>
        /// The selected shared parameter is replaced by a family parameter of the same name.
        /// </summary>
        private void menuItemReplaceWithFamilyParameter_Click(object sender, EventArgs e)
        {
            MarkSelectedParameters("messageModifiedParameters", p =>
            {
                // Only shared parameters qualify; non-shared ones return false and are neither
                // listed nor refreshed.
                if (!p.isShared)
                {
                    return false;
                }
                p.parameterState.replaceParam = true;
                p.parameterState.parameterStatus = ActionStatus.ReplaceWrongType;
                return true;
            });
        }

        private void menuItemAddFormula_Click(object sender, EventArgs e)
        {
            ChangeFormula("menuItemAddFormula");
        }

        private void menuItemChangeFormula_Click(object sender, EventArgs e)
        {
            ChangeFormula("menuItemChangeFormula");
        }

        /// <summary>
        /// Apply collects parameters of this status for a new formula.
        /// </summary>
        private void ChangeFormula(string captionKey)
        {
            ParameterData selectedParameter = null;
            // selectedParameter starts as null and stays null unless this call sets it; null means
            // no dialog.
            List<string> formulas = GetFormulasFromSelectedCells(ref selectedParameter);
            // The first formula found is the default, else the selected parameter's own formula.
            string formula = selectedParameter != null ? AskForValue(captionKey, formulas.FirstOrDefault() ?? selectedParameter.Formula) : null;
            if (string.IsNullOrWhiteSpace(formula))
            {
                return;
            }
            MarkSelectedParameters("messageModifiedParameters", p =>
            {
                // The same formula goes to every matched parameter of the selected families.
                p.Formula = formula;
                p.IsDeterminedByFormula = true;
                p.parameterState.parameterStatus = ActionStatus.OldParamExistingModified;
                return true;
            });
        }

        /// <summary>
        /// Apply collects parameters of this status to remove their formula.
        /// </summary>
        private void menuItemRemoveFormula_Click(object sender, EventArgs e)
        {
            MarkSelectedParameters("messageModifiedParameters", p =>
            {
                // Parameters without a formula are skipped.
                if (!p.IsDeterminedByFormula)
                {
                    return false;
                }
                p.Formula = string.Empty;
                p.IsDeterminedByFormula = false;
                p.parameterState.parameterStatus = ActionStatus.NewParamExistingModified;
                return true;
            });
        }

        /// <summary>
        /// Apply collects parameters of this status to set their tooltip (kept as the parameter's Name).
        /// </summary>
        private void menuItemTooltip_Click(object sender, EventArgs e)
        {
            ParameterData first = dataGridView.SelectedCells.Count > 0 ? ExtractParameterDataFromCell(dataGridView.SelectedCells[0], out FamilyTypeInfo _) : null;
            // The first selected cell's Name is the default; only Cancel (null) stops, so an empty
            // tooltip from OK is still written.
            string tooltip = first != null ? AskForValue("menuItemTooltip", first.Name) : null;
            if (tooltip == null)
            {
                return;
            }
            MarkSelectedParameters("messageModifiedParameters", p =>
            {
                p.Name = tooltip;
                p.parameterState.parameterStatus = ActionStatus.ModifyOldParameter;
                return true;
            });
        }

        private void menuItemLockParameter_Click(object sender, EventArgs e)
        {
            MarkSelectedParameters("messageModifiedParameters", p =>
            {
                // Each call flips the flag, so locked parameters become unlocked and the other way
                // round.
                p.parameterState.lockParameter = !p.parameterState.lockParameter;
                return true;
            });
        }
        #endregion
    }
}
