/*
 * A Windows Forms control that browses a DataTable as a grouping tree beside a grid. Init stores
 * the table and the controller's grouping, SetUiData filters the table, and UpdateTree builds the
 * tree while recording in _treeRows the rows under each node. Selecting a node makes ShowRows copy
 * that node's rows into a new table bound to the grid; edits and deletions in the copy reach the
 * source rows by position through FindOriginalRow. Sort and filter strings and the tree state live
 * in properties, so CollectUiData followed by a rebuild keeps the user's view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using EvriTra.ElementExtentions;
using EvriTra.Revit.Extentions.Common.Controls.DataSerializations;
using EvriTra.Revit.Extentions.Utilities;

namespace EvriTra.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// A browser of one data table: a tree on the left groups the rows by the chosen fields (columns),
    /// the grid on the right shows the rows of the selected tree node with the visible columns. The
    /// buttons above select the parameters (GenericButton), configure the grouping, open the selected
    /// row's file and export or import the table. Derived browsers add their own handlers.
    /// </summary>
    public class BidBrowserModify2 : UserControl
    {
        #region FIELDS
        /// <summary>
        /// The source table; the grid never binds to it directly, only to a copy built by ShowRows.
        /// </summary>
        public DataTable _dataTable;
        /// <summary>
        /// The whole table under RowFilter, rebuilt by SetUiData; the tree groups its rows.
        /// </summary>
        protected DataView _dataView;
        /// <summary>
        /// Each node's rows, in the order they were copied into the grid, which FindOriginalRow
        /// relies on; rebuilt by UpdateTree and narrowed by FilterRows.
        /// </summary>
        public Dictionary<TreeNode, List<DataRow>> _treeRows = new Dictionary<TreeNode, List<DataRow>>();
        /// <summary>
        /// Names of the columns the grid shows, in display order; null or empty shows every column.
        /// </summary>
        protected List<string> _visibleColumns = new List<string>();
        /// <summary>
        /// Column names to group by, one tree level each in list order; names the table lacks are
        /// ignored.
        /// </summary>
        protected List<string> _groupFields = new List<string>();
        protected ElementFilter _filter;
        protected ElementFilterSelected _filterSelected;
        public BidBrowserControler _controler;
        protected DocumentContainer _docH;

        public DataGridView dataGridView;
        public TreeView treeView;
        public ContextMenuStrip cmGrid;
        public ToolStripMenuItem menuItemDeleteRows;
        public ToolStripMenuItem menuItemCopyCells;
        public Button GenericButton;
        public Button buttonConfigureGrouping;
        public Button buttonDrawTable;
        public Button buttonExport2Excel;
        public Button buttonImportFromExcel;
        protected SplitContainer splitContainer;
        protected FlowLayoutPanel flowLayoutPanelButtons;
        #endregion

        #region EVENTS
        /// <summary>
        /// Raised by ShowRows after each rebinding, with the grid as sender.
        /// </summary>
        public EventHandler DataSourceChanged;
        public EventHandler BeforeConfigure;
        public EventHandler AfterConfigure;
        public EventHandler AfterConfigureQuantity;
        /// <summary>
        /// Raised only when the user selects a tree node, not when the code does.
        /// </summary>
        public event EventHandler SetRowFilterEvent;
        #endregion

        #region PROPERTIES
        public DocumentContainer DocH
        {
            get { return _docH; }
            set { _docH = value; }
        }

        public TreeView TreeView
        {
            get { return treeView; }
        }

        public List<string> GroupFields
        {
            get { return _groupFields; }
            set { _groupFields = value; }
        }

        /// <summary>
        /// The tree's expanded and selected nodes to restore at the next rebuild (then cleared).
        /// </summary>
        public Dictionary<string, TreeState> TreeStates { get; set; }

        public bool ConfigureGroupingOK { get; set; }

        /// <summary>
        /// Sort of the data view (as DataView.Sort).
        /// </summary>
        public string Sort { get; set; } = string.Empty;

        /// <summary>
        /// Row filter of the whole table (as DataView.RowFilter); the tree shows only these rows.
        /// </summary>
        public string RowFilter { get; set; } = string.Empty;

        /// <summary>
        /// Row filter of the grid, applied on top of the tree node's rows.
        /// </summary>
        public string RowFilterGrid { get; set; } = string.Empty;
        #endregion

        public BidBrowserModify2()
        {
            dataGridView = new DataGridView();
            treeView = new TreeView();
            cmGrid = new ContextMenuStrip();
            menuItemDeleteRows = new ToolStripMenuItem();
            menuItemCopyCells = new ToolStripMenuItem();
            GenericButton = new Button();
            buttonConfigureGrouping = new Button();
            buttonDrawTable = new Button();
            buttonExport2Excel = new Button();
            buttonImportFromExcel = new Button();
            splitContainer = new SplitContainer();
            flowLayoutPanelButtons = new FlowLayoutPanel();

            menuItemDeleteRows.Name = "menuItemDeleteRows";
            menuItemDeleteRows.Text = Ac.Mui.Localization.GetString("menuItemDeleteRows");
            menuItemDeleteRows.Click += menuItemDeleteRows_Click;
            menuItemCopyCells.Name = "menuItemCopyCells";
            menuItemCopyCells.Text = Ac.Mui.Localization.GetString("menuItemCopyCells");
            menuItemCopyCells.Click += menuItemCopyCells_Click;
            cmGrid.Items.Add(menuItemCopyCells);
            cmGrid.Items.Add(new ToolStripSeparator());
            cmGrid.Items.Add(menuItemDeleteRows);

            dataGridView.Name = "dataGridView";
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.ContextMenuStrip = cmGrid;

            treeView.Name = "treeView";
            treeView.Dock = DockStyle.Fill;
            treeView.HideSelection = false;
            treeView.AfterSelect += treeView_AfterSelect;

            InitButton(GenericButton, "GenericButton", "buttonSelectParameters");
            InitButton(buttonConfigureGrouping, "buttonConfigureGrouping", "buttonConfigureGrouping");
            InitButton(buttonDrawTable, "buttonDrawTable", "buttonOpenFamily");
            InitButton(buttonExport2Excel, "buttonExport2Excel", "buttonExport2Excel");
            InitButton(buttonImportFromExcel, "buttonImportFromExcel", "buttonImportFromExcel");
            // Clicks go through lambdas to the virtual methods, so overrides in derived browsers
            // run; GenericButton gets no handler here.
            buttonConfigureGrouping.Click += (s, e) => buttonConfigureGrouping_Click(s, e);
            buttonDrawTable.Click += (s, e) => buttonDrawTable_Click(s, e);
            buttonExport2Excel.Click += (s, e) => buttonExport2Excel_Click(s, e);
            buttonImportFromExcel.Click += (s, e) => buttonImportFromExcel_Click(s, e);

            flowLayoutPanelButtons.Dock = DockStyle.Top;
            flowLayoutPanelButtons.AutoSize = true;
            flowLayoutPanelButtons.Controls.AddRange(new Control[] { GenericButton, buttonConfigureGrouping, buttonDrawTable, buttonExport2Excel, buttonImportFromExcel });

            splitContainer.Dock = DockStyle.Fill;
            splitContainer.SplitterDistance = 200;
            splitContainer.Panel1.Controls.Add(treeView);
            splitContainer.Panel2.Controls.Add(dataGridView);

            // The fill container is added first and the top panel last, so docking gives the panel
            // its strip before the split container fills the rest.
            Controls.Add(splitContainer);
            Controls.Add(flowLayoutPanelButtons);
            Size = new Size(800, 500);
        }

        private void InitButton(Button button, string name, string key)
        {
            button.Name = name;
            button.AutoSize = true;
            button.Text = Ac.Mui.Localization.GetString(key);
        }

        #region INIT
        public void Init(UIApplication uiApp, DataTable dataTable, BidBrowserControler controler)
        {
            Init(uiApp, dataTable, null, controler);
        }

        /// <summary>
        /// Takes the table, the columns the grid shows (kept as they are when null) and the
        /// controller's saved grouping, builds the tree and shows the rows.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, List<string> visibleColumns, BidBrowserControler controler)
        {
            // The document container is reused as long as the application stays the same.
            if (_docH == null || _docH.UiApp != uiApp)
            {
                _docH = new DocumentContainer(uiApp);
            }
            _dataTable = dataTable;
            _controler = controler;
            if (_controler != null)
            {
                // The base controller returns null for both, which leaves the grouping as it was.
                _controler.GetFilter(out _filter, out _filterSelected);
            }
            if (visibleColumns != null)
            {
                _visibleColumns = visibleColumns;
            }
            if (_filterSelected != null && _filterSelected.Fields != null)
            {
                // A copy, so editing GroupFields leaves the selected filter's list unchanged.
                _groupFields = new List<string>(_filterSelected.Fields);
            }
            SetUiData();
        }
        #endregion

        #region UI DATA
        /// <summary>
        /// Reads the sort and filter the user set in the grid back into Sort and RowFilterGrid.
        /// </summary>
        public void CollectUiData()
        {
            // The grid's source is the copy from ShowRows; its default view holds any sort the
            // user set by clicking a header, and reading it back lets the next ShowRows apply it
            // again.
            DataView gridView = (dataGridView.DataSource as DataTable)?.DefaultView;
            if (gridView != null)
            {
                Sort = gridView.Sort;
                RowFilterGrid = gridView.RowFilter;
            }
            // Read by the next UpdateTree in place of the live tree, then cleared.
            TreeStates = TreeViewUtilities.SaveTreeState(treeView);
        }

        /// <summary>
        /// Applies Sort and RowFilter to the table, rebuilds the tree and shows the selected node's rows.
        /// </summary>
        public void SetUiData()
        {
            if (_dataTable == null)
            {
                return;
            }
            // A fresh view on each call, so a changed RowFilter takes effect here; UpdateTree
            // alone keeps the old view.
            _dataView = new DataView(_dataTable);
            try
            {
                // A malformed filter expression throws; it is then dropped and all rows are shown.
                _dataView.RowFilter = RowFilter ?? string.Empty;
            }
            catch (Exception)
            {
                RowFilter = string.Empty;
                _dataView.RowFilter = string.Empty;
            }
            UpdateTree();
        }

        /// <summary>
        /// Groups the rows shown by the group fields, one tree level per field; the root holds all rows.
        /// </summary>
        public void UpdateTree()
        {
            if (_dataTable == null)
            {
                return;
            }
            if (_dataView == null)
            {
                _dataView = new DataView(_dataTable);
            }
            // The saved state wins over the current tree; either one is restored onto the new
            // nodes below.
            Dictionary<string, TreeState> states = TreeStates ?? TreeViewUtilities.SaveTreeState(treeView);
            treeView.BeginUpdate();
            treeView.Nodes.Clear();
            _treeRows.Clear();

            List<DataRow> rows = _dataView.Cast<DataRowView>().Select(x => x.Row).ToList();
            TreeNode root = new TreeNode(Ac.Mui.Localization.GetString("globalCaptionAll", "All"));
            root.Name = root.Text;
            treeView.Nodes.Add(root);
            _treeRows[root] = rows;
            // Skipping unknown names keeps AddTreeLevel from failing on a missing column.
            List<string> fields = (_groupFields ?? new List<string>()).Where(x => _dataTable.Columns.Contains(x)).ToList();
            AddTreeLevel(root, rows, fields, 0);

            // With nothing to restore, as on the first display, the root is expanded.
            if (states.Count == 0)
            {
                root.Expand();
            }
            TreeViewUtilities.RestoreTreeState(treeView, states);
            // Cleared so that later rebuilds take a snapshot of the live tree.
            TreeStates = null;
            treeView.EndUpdate();
            // Setting SelectedNode raises AfterSelect, which shows the rows; when the restore
            // already selected a node, its rows are shown directly.
            if (treeView.SelectedNode == null)
            {
                treeView.SelectedNode = root;
            }
            else
            {
                ShowRows(treeView.SelectedNode);
            }
        }

        private void AddTreeLevel(TreeNode parent, List<DataRow> rows, List<string> fields, int level)
        {
            if (level >= fields.Count)
            {
                return;
            }
            string field = fields[level];
            // Rows are grouped by the text of the value, so DBNull and an empty string fall into
            // one node, and groups are sorted by that text. For example, fields Level and Type
            // give the root, then one node per Level, then under each a node per Type among that
            // level's rows.
            foreach (IGrouping<string, DataRow> group in rows.GroupBy(x => Convert.ToString(x[field])).OrderBy(x => x.Key))
            {
                TreeNode node = new TreeNode(group.Key);
                node.Name = group.Key;
                parent.Nodes.Add(node);
                List<DataRow> groupRows = group.ToList();
                _treeRows[node] = groupRows;
                AddTreeLevel(node, groupRows, fields, level + 1);
            }
        }

        /// <summary>
        /// Yields every node depth first, each parent before its children.
        /// </summary>
        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in AllNodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Keeps only the rows (DataRow) the predicate accepts in the grid of the selected node; the
        /// tree keeps all rows.
        /// </summary>
        public void FilterRows(Func<object, bool> predicate)
        {
            // Rebuilding first restores every node's full row list, so filters do not stack from
            // one call to the next.
            UpdateTree();
            TreeNode node = treeView.SelectedNode;
            if (node != null && _treeRows.ContainsKey(node))
            {
                // Only the selected node's list shrinks, so FindOriginalRow keeps matching the
                // grid copy built from that list.
                _treeRows[node] = _treeRows[node].Where(x => predicate(x)).ToList();
                ShowRows(node);
            }
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ShowRows(e.Node);
            // A programmatic selection, as in UpdateTree, has action Unknown and does not raise
            // the event.
            if (e.Action != TreeViewAction.Unknown)
            {
                SetRowFilterEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the node's rows with the visible columns (all columns when none are chosen).
        /// </summary>
        protected void ShowRows(TreeNode node)
        {
            List<DataRow> rows;
            if (node == null || !_treeRows.TryGetValue(node, out rows))
            {
                return;
            }
            // Clone copies only the columns; the imported rows keep the order of the node's list,
            // which position matching in FindOriginalRow depends on.
            DataTable table = _dataTable.Clone();
            foreach (DataRow row in rows)
            {
                table.ImportRow(row);
            }
            DataView gridView = table.DefaultView;
            try
            {
                // An invalid sort or filter throws; both are then cleared, not only the one that
                // failed.
                gridView.Sort = Sort ?? string.Empty;
                gridView.RowFilter = RowFilterGrid ?? string.Empty;
            }
            catch (Exception)
            {
                Sort = string.Empty;
                RowFilterGrid = string.Empty;
                gridView.Sort = string.Empty;
                gridView.RowFilter = string.Empty;
            }
            // Attached to each new copy, so edits are forwarded from whichever table is currently
            // bound.
            table.ColumnChanged += gridTable_ColumnChanged;
            dataGridView.DataSource = table;
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                column.Visible = _visibleColumns == null || _visibleColumns.Count == 0 || _visibleColumns.Contains(column.Name);
            }
            if (_visibleColumns != null)
            {
                // For example, with visible columns [B, A] and table columns A, B and C, column C
                // is hidden, B gets display index 0 and A gets 1.
                int index = 0;
                foreach (string name in _visibleColumns.Where(x => dataGridView.Columns.Contains(x)))
                {
                    dataGridView.Columns[name].DisplayIndex = index++;
                }
            }
            DataSourceChanged?.Invoke(dataGridView, EventArgs.Empty);
        }

        /// <summary>
        /// An edit in the grid goes back to the browser's table (rows are matched by position of their
        /// primary values: the first column).
        /// </summary>
        private void gridTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // Matches by the row's position in the copy's Rows, which the view's sort and filter
            // do not change.
            DataRow original = FindOriginalRow(e.Row);
            // Equal values are not written back, so an unchanged cell leaves the source row
            // unmodified.
            if (original != null && !Equals(original[e.Column.ColumnName], e.ProposedValue))
            {
                original[e.Column.ColumnName] = e.ProposedValue;
            }
        }

        /// <summary>
        /// The browser's table row a grid row was copied from.
        /// </summary>
        public DataRow FindOriginalRow(DataRow gridRow)
        {
            // IndexOf gives -1 for a row outside its table, and the index is checked against the
            // selected node's list, so a row with no match yields null.
            int index = gridRow.Table.Rows.IndexOf(gridRow);
            List<DataRow> rows;
            if (index < 0 || treeView.SelectedNode == null || !_treeRows.TryGetValue(treeView.SelectedNode, out rows) || index >= rows.Count)
            {
                return null;
            }
            return rows[index];
        }

        private void menuItemCopyCells_Click(object sender, EventArgs e)
        {
            // Null when no cells are selected, in which case the clipboard is left as it was.
            DataObject content = dataGridView.GetClipboardContent();
            if (content != null)
            {
                Clipboard.SetDataObject(content);
            }
        }

        private void menuItemDeleteRows_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                // Deleting leaves the _treeRows lists as they are, so positions stay valid for
                // every selected row in the loop.
                DataRow original = FindOriginalRow(((DataRowView)row.DataBoundItem).Row);
                original?.Delete();
            }
            // Committing removes the deleted rows from the table; SetUiData then rebuilds the tree
            // and the grid, whose row lists still held them.
            _dataTable.AcceptChanges();
            SetUiData();
        }
        #endregion

        #region VIRTUAL BUTTONS
        /// <summary>
        /// Empty here; derived browsers override these button handlers.
        /// </summary>
        protected virtual void buttonConfigureGrouping_Click(object sender, EventArgs e)
        {
        }

        public virtual void buttonDrawTable_Click(object sender, EventArgs e)
        {
        }

        public virtual void buttonExport2Excel_Click(object sender, EventArgs e)
        {
        }

        public virtual void buttonImportFromExcel_Click(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
