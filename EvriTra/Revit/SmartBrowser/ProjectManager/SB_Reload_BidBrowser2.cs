/*
 * Extends the bid browser grid so that its columns follow a user-chosen set of family parameters
 * and its cells are coloured from each row's parameter data and comparison flags. The chosen set
 * is serialized as XML to application data, pruned on load against the parameters read from
 * UserFamilies, and turned into _visibleColumns together with a fixed group of helper columns.
 * Before the grouping or the parameter set changes, the GUIDs of the rows in view are stored in
 * _currentDataGridRows, and afterwards the rows are filtered back to those GUIDs, so the user
 * keeps the same subset of rows. Colouring runs after each data-source change and each sort, and
 * stores colour lists in cell style tags that the CellPainting handler draws as side-by-side
 * bands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.ElementExtentions;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Wpf.Controls;
using EvriTra.Wpf.Styles;
using EvriTra.SmartBrowser.Models;

namespace EvriTra.Revit.SmartBrowser.ProjectManager
{
    /// <summary>
    /// A caller sets UserFamilies before InitForBrowser, because parameter loading reads its
    /// Family, and sets MessageLabel before buttonDrawTable_Click runs with a selection.
    /// </summary>
    public class SB_Reload_BidBrowser2 : BidBrowserModify2
    {
        #region PROPERTIES
        /// <summary>
        /// Cleared by buttonDrawTable_Click; it is not created in this class, so it must be
        /// assigned from outside before that handler runs with cells selected.
        /// </summary>
        public ToolStripStatusLabel MessageLabel { get; set; }
        #endregion
        #region FIELDS
        /// <summary>
        /// Helper columns that stay in the data but are made invisible whenever the data source
        /// changes; every other column is made visible at that point.
        /// </summary>
        List<string> _hiddenColumns = new List<string>()
        {
            SBGlobalConstants.ColumnName_GUID,
            SBGlobalConstants.ColumnName_FullPath,
            SBGlobalConstants.ColumnName_PngPath,
            SBGlobalConstants.ColumnName_DwfxPath,
            SBGlobalConstants.ColumnName_AGAOriginalFamily,
            SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo,
            SBGlobalConstants.ColumnName_AGAoType
        };
        //pole vsech parametru
        List<ParameterInfo> _selectedParametersInfoList;
        /// <summary>
        /// Parameters read from UserFamilies.Family, keyed by name; LoadSelectedParameters drops
        /// any saved selection entry whose Name is not a key here.
        /// </summary>
        public Dictionary<string, ParameterInfo> allParameters;
        //pole najitych parametru v aktivnim doc v kategoriich
        public Dictionary<string, ParameterInfo> commonParameters;
        /// <summary>
        /// GUIDs of the rows in the grid at the last CollectCurrentGridRowsGUIDS;
        /// FilterRowsByCollectedGUIDS uses and then clears it, so it is non-empty only between
        /// those two calls.
        /// </summary>
        HashSet<string> _currentDataGridRows = new HashSet<string>();
        /// <summary>
        /// Tree expansion state saved around the parameter dialog and set to null once it has been
        /// restored.
        /// </summary>
        Dictionary<string, TreeState> _treeStates = new Dictionary<string, TreeState>();
        /// <summary>
        /// If this is null, FillParameters throws; InitForBrowser and the parameter button handler
        /// let that exception propagate, while LoadSelectedParameters turns it into an empty list.
        /// </summary>
        public Families UserFamilies;
        #endregion
        /// <summary>
        /// Hides the draw-table button, routes grid and configuration events to the handlers below,
        /// and strips the delete-rows option from the grid context menu.
        /// </summary>
        public SB_Reload_BidBrowser2()
            : base()
        {
            InitializeComponent();
            try
            {
                // Any exception here is swallowed, so the event wiring below still happens.
                if (buttonDrawTable != null)
                {
                    buttonDrawTable.Visible = false;
                }
            }
            catch
            { 
            }
            // The generic button opens the parameter selection dialog.
            GenericButton.Click += GenericButton_SelectParameters_Click;
            this.DataSourceChanged += SB_BidBrowser2_DataSourceChanged;
            dataGridView.Sorted += dataGridView_Sorted;
            // BeforeConfigure and AfterConfigure work as a pair: the first stores the GUIDs of the
            // rows in view and the second filters the rebuilt rows to those GUIDs.
            this.BeforeConfigure += bidBrowser_BeforeConfigure;
            this.AfterConfigure += bidBrowser_AfterConfigure;
            // Custom painting draws the colour bands that ColorCels stores in cell style tags.
            dataGridView.CellPainting += new DataGridViewCellPaintingEventHandler(dataGridView_CellPainting);
            // Usuwamy opcje delete rows
            try
            {
                // If the separator lookup or removal throws, the menu is left as it is; because
                // Visible is set after RemoveAt, a throw there also leaves the delete item
                // visible.
                int lastSepIndex = EvriTra.Utilities.GuiControlUtils.GetLastMenuSeparatorIndex(cmGrid.Items);
                cmGrid.Items.RemoveAt(lastSepIndex);
                menuItemDeleteRows.Visible = false;
                
            }
            catch
            { 
            }
        }
        #region PUBLIC METHODS 
        /// <summary>
        /// Decides the column set and then hands over to the base Init. Precedence: the saved
        /// selection from the XML file, else the controller's FormDefaultParameters when the
        /// controller is an SB_CommonControlers with a non-empty list, else no parameter columns;
        /// the helper columns are appended in every case, and _visibleColumns is complete before
        /// Init is called.
        /// </summary>
        public void InitForBrowser(UIApplication uiApp, DataTable dataTable, BidBrowserControler controler)
        {
            
            // Parameters are read only once; later calls reuse the cached dictionaries.
            if (allParameters == null && commonParameters == null)
            {
                FillParameters();
            }
            
            //Nacteni uzivatelem vybrane sady parametru
            _selectedParametersInfoList = LoadSelectedParameters();
            
            // Nedefinovano vybrane paraemtry
            // Pokusim se je vytvorit z vychozich paraatru pokud existuji
            if (_selectedParametersInfoList == null && controler != null)
            {
                // This fallback is taken only when the load returned null; a failed load returns
                // an empty list, which is kept as it is.
                SB_CommonControlers sb_controler = controler as SB_CommonControlers;
                if (sb_controler != null
                    &&
                    sb_controler.FormDefaultParameters != null
                    &&
                    sb_controler.FormDefaultParameters.Count > 0
                    )
                {
                    _selectedParametersInfoList = sb_controler.FormDefaultParameters;
                }
            }
            if (_selectedParametersInfoList != null)
            {
                // Example: a selection of Width and Height gives _visibleColumns = [Width,
                // Height], after which AddSpecialColumns appends the seven helper names.
                _visibleColumns = new List<string>((from x in _selectedParametersInfoList select x.Name));
            }
            else
            {
                _visibleColumns = new List<string>();
            }
            // Prida datove sloupce, ktere jsou vyzadovane
            AddSpecialColumns();

            Init(uiApp, dataTable, controler);
        }
        /// <summary>
        /// Opens the file named in the FullPath cell of the row owning the first selected cell and
        /// makes it the active Revit document. An existing file with no UiApp does nothing, a
        /// missing file shows the localized not-found message with the path, and an exception from
        /// opening is shown in an error box.
        /// </summary>
        public void buttonDrawTable_Click(object sender, EventArgs e)
        {
            if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
            {
                MessageLabel.Text = "";

                // Only the first selected cell counts; other selected rows are ignored.
                string path = dataGridView.SelectedCells[0].OwningRow.Cells[SBGlobalConstants.ColumnName_FullPath].Value.ToString();
                if (!String.IsNullOrEmpty(path))
                {
                    if (EvriTra.Utilities.InputOutputUtilities.FileExists(path) && _docH.UiApp != null)
                    {
                        try
                        {
                            _docH.UiApp.OpenAndActivateDocument(path);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message, buttonDrawTable.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else if (!EvriTra.Utilities.InputOutputUtilities.FileExists(path))
                    {
                        MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageFileNotFound"), path)
                                       , buttonDrawTable.Text
                                       , MessageBoxButtons.OK
                                       , MessageBoxIcon.Information);
                    }
                }
            }
        }
        #endregion
        #region EVENTS
        /// <summary>
        /// Visibility is reset from _hiddenColumns before ColorCels, because ColorCels colours only
        /// visible columns.
        /// </summary>
        private void SB_BidBrowser2_DataSourceChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewColumn column in ((DataGridView)sender).Columns)
            {
                column.Visible = !_hiddenColumns.Contains(column.Name);
            }
            ColorCels();
        }
        /// <summary>
        /// After a sort, ColorCels re-derives every cell's colours from its row's AGAoType value.
        /// </summary>
        private void dataGridView_Sorted(object sender, EventArgs e)
        {
            ColorCels();
        }
        private void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
            FilterRowsByCollectedGUIDS();
        }
        private void bidBrowser_BeforeConfigure(object sender, EventArgs e)
        {
            //Ulozime viditelne uidy
            CollectCurrentGridRowsGUIDS();
        }
        // Update list of parameters displayed in grid
        private void GenericButton_SelectParameters_Click(object sender, EventArgs e)
        {
            // Kontrola pokud existuji zaznamy o parametrech
            if (allParameters == null && commonParameters == null)
            {
                FillParameters();
            }
            // Tree state and the GUIDs of the rows in view are captured before the dialog, so that
            // after the column change the same nodes can be re-expanded and the grid filtered back
            // to the same rows.
            _treeStates = Extentions.Utilities.TreeViewUtilities.SaveTreeState(this.TreeView);
            // Ulozime uidy viditelnych radku pro surovy filtr
            CollectCurrentGridRowsGUIDS();
            //select parameters 
            SelectElementsForm sef = new SelectElementsForm(allParameters, commonParameters, LoadSelectedParameters());
            // checkboxes jsou zbytecne, skryjeme
            sef.CheckBoxCommonParameters.Visible = false;
            // The dialog starts from the saved selection as pruned by LoadSelectedParameters.
            sef.ShowDialog();
            //Pokud vybral sadu
            if (sef.DialogResult == DialogResult.OK)
            {
                // Written to the default XML file, so the next InitForBrowser or
                // LoadSelectedParameters starts from this selection.
                SaveSelectedParameters(sef.SelectedParameters, "");

                _selectedParametersInfoList = sef.SelectedParameters;

                _visibleColumns = new List<string>((from x in sef.SelectedParameters select x.Name));

                // Prida datove sloupce, ktere jsou vyzadovane
                AddSpecialColumns();
            }

            // Runs whether or not the dialog was confirmed, and clears the collected GUIDs as it
            // filters.
            FilterRowsByCollectedGUIDS();

            Extentions.Utilities.TreeViewUtilities.RestoreTreeState(this.TreeView, _treeStates);
            // The restored state is discarded; the next click saves a fresh one.
            if(_treeStates != null)
            {
                _treeStates.Clear();
                _treeStates = null;
            }
        }
        #endregion
        #region CONFIGURE GROUPING
        /// <summary>
        /// Replaces the base grouping handler so that BeforeConfigure and AfterConfigure frame the
        /// change. On OK the order is: read the UI state, take the group fields from the filter's
        /// deserialized selection, rebuild the tree, set ConfigureGroupingOK, raise AfterConfigure
        /// (the GUID row filter), raise AfterConfigureQuantity, then restore the UI state. On
        /// cancel ConfigureGroupingOK stays false and the collected GUIDs stay in the set until the
        /// next collection clears them.
        /// </summary>
        protected override void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
            if (BeforeConfigure != null)
            {
                // Raised before the dialog opens, so the collected GUIDs are those of the rows
                // shown under the old grouping.
                BeforeConfigure(sender, e);
            }
            ConfigureGroupingOK = false;

            // The controller supplies _filter and _filterSelected afresh on each click, and the
            // dialog edits that current state.
            _controler.GetFilter(out _filter, out _filterSelected);
            
            FormConfgirueFilterModify2 formConfigure = new FormConfgirueFilterModify2(_filter, _filterSelected, ((Button)sender).Text);
            
            formConfigure.ShowDialog();
            if (formConfigure.DialogResult == DialogResult.OK)
            {

                // UI state is read before UpdateTree rebuilds the tree and put back by SetUiData
                // at the end.
                CollectUiData();
                _groupFields = _filter.DeserializeSelected().Fields;
                UpdateTree();
                ConfigureGroupingOK = true;
                if (AfterConfigure != null)
                {
                    AfterConfigure(sender, e);
                }
                if(AfterConfigureQuantity != null)
                {
                    // Receives the data table as sender rather than the button.
                    AfterConfigureQuantity(_dataTable, e);
                }
                SetUiData();
            }
        }
        #endregion
        #region PRIVATE METHODS
        #region COLLECT ALL CURRENT GRID ROW GUIDS
        /// <summary>
        /// Replaces the set's contents with the GUID cell values of every row now in the grid; if
        /// the grid has no GUID column the set ends up empty, which makes the next
        /// FilterRowsByCollectedGUIDS do nothing.
        /// </summary>
        public void CollectCurrentGridRowsGUIDS()
        {
            if (_currentDataGridRows == null)
            {
                _currentDataGridRows = new HashSet<string>();
            }
            if (_currentDataGridRows != null)
            {
                _currentDataGridRows.Clear();
            }
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                if (this.dataGridView.Columns.Contains(SBGlobalConstants.ColumnName_GUID))
                {
                    // Duplicates collapse in the HashSet, so two rows with the same GUID count
                    // once.
                    _currentDataGridRows.Add((string)row.Cells[SBGlobalConstants.ColumnName_GUID].Value);
                }
            }
        }
        /// <summary>
        /// Keeps only data rows whose GUID is in the collected set, then empties the set so a later
        /// call without a new collection does nothing. An empty or null set leaves rows unfiltered
        /// rather than hiding them all. Example: with {A, B} collected and a rebuilt table holding
        /// rows A, B and C, only A and B pass.
        /// </summary>
        public void FilterRowsByCollectedGUIDS()
        {
            if (_currentDataGridRows != null && _currentDataGridRows.Count > 0)
            {
                this.FilterRows((object a) => _currentDataGridRows.Contains((string)((DataRow)a)[SBGlobalConstants.ColumnName_GUID])
                                );

                try
                {
                    _currentDataGridRows.Clear();
                }
                catch
                { 
                    // If clearing fails, a new empty set takes its place, with the same outcome.
                    _currentDataGridRows = new HashSet<string>();
                }
            }
        }
        #endregion 
        
        
        /// <summary>
        /// Writes the list as XML to application data under tmpFileName, or under
        /// SB_CommonControlers.selectedParametersFileName when tmpFileName is null or empty;
        /// loading reads only the default name.
        /// </summary>
        public void SaveSelectedParameters(List<ParameterInfo> selectedParameters, string tmpFileName = "")
        {
            if (string.IsNullOrEmpty(tmpFileName))
            {
                EvriTra.Utilities.AppDomainUtils.ApplicationData.SerializeXml(selectedParameters, SB_CommonControlers.selectedParametersFileName);
            }
            else
            {
                EvriTra.Utilities.AppDomainUtils.ApplicationData.SerializeXml(selectedParameters, tmpFileName);
            }
        }
        
        /// <summary>
        /// Reads the saved selection from the default file, drops entries whose Name is no longer a
        /// key of allParameters and rewrites the file with the result. Example: saved [Width,
        /// Height, Foo] with allParameters holding Width and Height returns [Width, Height] and
        /// saves that list. Any exception gives an empty list; a null or empty deserialized result,
        /// or a null allParameters, is returned without pruning or saving.
        /// </summary>
        public List<ParameterInfo> LoadSelectedParameters()
        {
            try
            {
                if (allParameters == null)
                {                    
                    FillParameters();
                }
                

                List<ParameterInfo> deserParamsInfo = (List<ParameterInfo>)EvriTra.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), SB_CommonControlers.selectedParametersFileName);
                if (deserParamsInfo != null && deserParamsInfo.Count > 0 && allParameters != null)
                {
                    // Nemoho se scitat v cyklu foreach
                    List<ParameterInfo> pimisstingParameters = new List<ParameterInfo>();
                    foreach (ParameterInfo pi in deserParamsInfo)
                    {
                        if (!allParameters.ContainsKey(pi.Name))
                        {
                            pimisstingParameters.Add(pi);
                        }
                    }
                    if (pimisstingParameters != null && pimisstingParameters.Count > 0)
                    {
                        foreach (ParameterInfo item in pimisstingParameters)
                        {
                            deserParamsInfo.Remove(item);
                        }
                    }
                    // The file is rewritten even when nothing was removed.
                    SaveSelectedParameters(deserParamsInfo);
                }
                return deserParamsInfo;
            }
            catch
            {
                return new List<ParameterInfo>();
            }
        }
        /// <summary>
        /// Reads every parameter of UserFamilies.Family through oFamilyUtils and points both
        /// dictionaries at the same object, so a change made through one is seen through the other.
        /// </summary>
        private void FillParameters()
        {
            allParameters = oFamilyUtils.GetAllParameterAsParameterInfo(UserFamilies.Family, false);
            commonParameters = allParameters;
        }
        
        /// <summary>
        /// Rows that own at least one selected cell, each listed once even when several of its
        /// cells are selected; null on any exception. Unlike GetDataGridViewSelectedRows, a single
        /// selected cell is enough to include a row.
        /// </summary>
        public List<DataGridViewRow> GetSelectedRows()
        {
            try
            {
                return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct().ToList();
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Copies the grid's rows into a new list; an exception yields an empty list, not a partial
        /// one.
        /// </summary>
        public List<DataGridViewRow> GetAllRows()
        {
            List<DataGridViewRow> listRows = new List<DataGridViewRow>();
            try
            {
                foreach (DataGridViewRow item in dataGridView.Rows)
                {
                    if (item != null)
                    {
                        listRows.Add(item);
                    }
                }
            }
            catch
            {
                listRows = new List<DataGridViewRow>();
            }
            return listRows;
        }
        /// <summary>
        /// Only rows the grid reports in SelectedRows, that is rows selected as whole rows; a cell
        /// selection alone leaves this empty. Returns an empty list when there are none or on
        /// exception.
        /// </summary>
        public List<DataGridViewRow> GetDataGridViewSelectedRows()
        {
            List<DataGridViewRow> listRows = new List<DataGridViewRow>();
            try
            {
                if (dataGridView.Rows != null && dataGridView.SelectedRows != null && dataGridView.SelectedRows.Count > 0)
                {
                    foreach (DataGridViewRow item in dataGridView.SelectedRows)
                    {
                        if (item != null)
                        {
                            listRows.Add(item);
                        }
                    }
                }
            }
            catch
            {
                listRows = new List<DataGridViewRow>();
            }
            return listRows;
        }
        /// <summary>
        /// Appends each helper column name to _visibleColumns only if it is absent, so repeated
        /// calls add no duplicates and the user-chosen columns keep their order ahead of the
        /// helpers.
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
            if (!_visibleColumns.Contains(SBGlobalConstants.ColumnName_AGAFamilyParameters))
            {
                _visibleColumns.Add(SBGlobalConstants.ColumnName_AGAFamilyParameters);
            }
            
        }
        #region COLOR CELLS
        /// <summary>
        /// Walks every row whose AGAoType cell holds a value and, for each editable visible column
        /// other than type and family name, locks the cell and colours it from the ParameterData
        /// named like the column. A column with no matching parameter gets the missing colour; in
        /// the type-name column a type flagged typeNotFound gets the different-value text colour.
        /// The whole walk sits in one try, so the first exception stops colouring for all remaining
        /// rows without notice.
        /// </summary>
        private void ColorCels()
        {
            try
            {
                foreach (DataGridViewRow item in this.dataGridView.Rows)
                {
                    // The cell value must be an oType or null; rows where it is null are skipped.
                    oType lty = (oType)item.Cells[SBGlobalConstants.ColumnName_AGAoType].Value;

                    if (lty != null)
                    {
                        foreach (DataGridViewColumn col in this.dataGridView.Columns)
                        {
                            if (!col.ReadOnly && col.Visible && !col.Name.Equals(SBGlobalConstants.ColumnName_TypeName) && !col.Name.Equals(SBGlobalConstants.ColumnName_FamilyName))
                            {
                                // This sets the cell's ReadOnly, not the column's, so the column
                                // check above still passes on the next ColorCels and the same
                                // columns are visited again.
                                item.Cells[col.Name].ReadOnly = true;
                                var parameters = from p in lty.Parameters
                                                 where p.ParameterName == col.Name
                                                 select p;
                                if (parameters != null && parameters.Count() > 0)
                                {

                                    // Only the first parameter with the column's name is used.
                                    ParameterData pd = parameters.First();
                                    if (pd != null)
                                    {
                                        List<System.Drawing.Color> colors = new List<System.Drawing.Color>();
                                        // Base colour: shared parameters get the shared colour and
                                        // non-shared type parameters the family-type colour; a
                                        // non-shared instance parameter keeps its existing
                                        // background.
                                        if (pd.isShared || pd.isShared && !pd.ParameterIsInstance && pd.ParameterIsInstance)
                                        {
                                            item.Cells[col.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.SharedParameterColor);
                                        }
                                        else if (!pd.isShared && !pd.ParameterIsInstance)
                                        {
                                            item.Cells[col.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.FamilyTypeParameterColor);
                                        }
                                        
                                        // Each comparison flag below overwrites BackColor and also
                                        // adds its colour to the list, so the solid background
                                        // shows the last matching flag while the list holds all of
                                        // them in order. Example: differentIsInstance and
                                        // differentParameterType both set give BackColor = the
                                        // parameter-type colour and a list of [is-instance colour,
                                        // parameter-type colour].
                                        if (pd.comparisionResult != null)
                                        {
                                            if (pd.comparisionResult.differentParameterNotFound)
                                            {
                                                if (pd.isShared)
                                                {
                                                    item.Cells[col.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonSharedParameterNotFoundColor);
                                                    colors.Add(SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonSharedParameterNotFoundColor));
                                                }
                                                else
                                                {
                                                    item.Cells[col.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonParameterNotFoundColor);
                                                    colors.Add(SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonParameterNotFoundColor));
                                                }
                                            }
                                            if (pd.comparisionResult.differentIsInstance)
                                            {
                                                item.Cells[col.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentIsInstanceColor);
                                                colors.Add(SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentIsInstanceColor));
                                            }
                                            if (pd.comparisionResult.differentParameterGroup)
                                            {
                                                item.Cells[col.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentParameterGroupColor);
                                                colors.Add(SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentParameterGroupColor));
                                            }
                                            
                                            if (pd.comparisionResult.differentParameterType)
                                            {
                                                item.Cells[col.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentParameterTypeColor);
                                                colors.Add(SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentParameterTypeColor));
                                            }
                                            if (pd.comparisionResult.differentBuiltInParameter)
                                            {
                                                item.Cells[col.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentBuiltInParameterColor);
                                                colors.Add(SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentBuiltInParameterColor));
                                            }
                                            if (pd.comparisionResult.differentIsShared)
                                            {
                                                item.Cells[col.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentIsSharedColor);
                                                colors.Add(SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentIsSharedColor));
                                            }

                                            // A differing value changes only the text colour and
                                            // adds no band.
                                            if (pd.comparisionResult.differentTypeParameterValue)
                                            {
                                                item.Cells[col.Name].Style.ForeColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentValueForegroundColor);

                                            }
                                            // Stored only when non-empty;
                                            // dataGridView_CellPainting draws these colours as
                                            // bands.
                                            if (colors.Count > 0)
                                            {
                                                item.Cells[col.Name].Style.Tag = colors;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The row's type has no ParameterData named like this column.
                                    item.Cells[col.Name].Style.BackColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ParameterMissingColor);
                                }
                            }
                            else if (col.Name.Equals(SBGlobalConstants.ColumnName_TypeName) && lty.comparisionResult != null && lty.comparisionResult.typeNotFound)
                            {
                                item.Cells[col.Name].Style.ForeColor = SharedResourcesExtensions.GetColor(ThemeResourceKey.ComparisonDifferentValueForegroundColor);
                            }
                        }
                    }
                }
            }
            catch
            { 
            }
        }
        /// <summary>
        /// For unselected data cells carrying a style tag, replaces the normal background with
        /// vertical bands, one per colour in the tag's list, left to right in list order, then
        /// draws only border and content over them. Selected cells and header cells are painted
        /// normally, so the selection highlight is unchanged.
        /// </summary>
        private void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e != null && e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.CellStyle.Tag != null && (e.State & DataGridViewElementStates.Selected) != DataGridViewElementStates.Selected)
            {
                List<Color> paintDigonals = e.CellStyle.Tag as List<Color>;
                if (paintDigonals != null && paintDigonals.Count > 0)
                {

                    // Integer division; the last band takes the remainder. Example: a width of 100
                    // with 3 colours gives bands 33, 33 and 34 wide, starting at X+0, X+33 and
                    // X+66.
                    int diagRectW = e.CellBounds.Width / paintDigonals.Count;
                    
                    for (int i = 0; i < paintDigonals.Count; i++)
                    {
                        Color color = paintDigonals[i];
                        if (i == paintDigonals.Count - 1)
                        {
                            int diagRectW_last = e.CellBounds.Width - (diagRectW * (paintDigonals.Count - 1));
                            e.Graphics.FillRectangle(new SolidBrush(paintDigonals[i]), new Rectangle(e.CellBounds.X + diagRectW * i, e.CellBounds.Y, diagRectW_last, e.CellBounds.Height));
                        }
                        else
                        {
                            e.Graphics.FillRectangle(new SolidBrush(paintDigonals[i]), new Rectangle(e.CellBounds.X + diagRectW * i, e.CellBounds.Y, diagRectW, e.CellBounds.Height));
                        }


                    }
                }
                //Draw cell content
                e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                // Handled suppresses the default painting, which would paint the cell again with
                // its normal background. A tag that is not a non-empty colour list still leads
                // here, leaving that cell with no background drawn.
                e.Handled = true;
            }
        }
        #endregion
        #endregion
        #region GENERATED
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only when disposing is true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
        #endregion
    }
}
