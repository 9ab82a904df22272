/*
 * Lets the user choose definitions from a shared-parameter text file in a dialog. Browsing, or
 * calling LoadFile directly, parses the file's tab-separated PARAM lines into rows of a DataTable
 * bound to a grid, and every row gets the group, value, formula, storage type and instance flag of
 * the given ParameterData. When binding completes, the columns in the skip list are hidden, and so
 * are the definition object and the file path. After the dialog closes, GetSelectedRowsForCreation
 * reads the table: the whole of it, or only the ticked rows when ReturnOnlySelectedRows is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.SharedParameterCreationManager
{
    /// <summary>
    /// The definitions of a shared-parameter file as a table to pick from (group, instance or type
    /// per row); the columns named in skipColumns are not shown. With ReturnOnlySelectedRows only the
    /// ticked rows are returned.
    /// </summary>
    public class SharedParameterCreationManagerForm : Form
    {
        private readonly UIApplication _uiApp;
        /// <summary>
        /// Names of grid columns to hide; a null list passed to the constructor becomes an empty
        /// one.
        /// </summary>
        private readonly List<string> _skipColumns;
        /// <summary>
        /// Supplies the pre-ticked name and the shared values of every row; it may be null, and
        /// then rows get defaults.
        /// </summary>
        private readonly ParameterData _parameter;
        private readonly DataTable _table = new DataTable("SharedParameters");
        private readonly TextBox textBoxFilePath;
        private readonly DataGridView dataGridView;

        public bool ReturnOnlySelectedRows { get; set; }

        /// <summary>
        /// Evaluated lazily, so it reflects the table as it is when enumerated; a Select cell
        /// holding anything but a boxed true counts as unticked.
        /// </summary>
        public IEnumerable<DataRow> GetSelectedRowsForCreation =>
            _table.Rows.Cast<DataRow>().Where(r => !ReturnOnlySelectedRows || (r[SharedCreationManagerConstants.column_Select] is bool b && b));

        public SharedParameterCreationManagerForm(UIApplication uiApp, List<string> skipColumns, ParameterData parameter)
        {
            _uiApp = uiApp;
            _skipColumns = skipColumns ?? new List<string>();
            _parameter = parameter;
            Width = 720;
            Height = 460;
            StartPosition = FormStartPosition.CenterParent;
            // The order of these columns matters: LoadFile passes its values to Rows.Add by
            // position in exactly this order.
            _table.Columns.Add(SharedCreationManagerConstants.column_Select, typeof(bool));
            _table.Columns.Add(SharedCreationManagerConstants.column_ParameterName, typeof(string));
            _table.Columns.Add(SharedCreationManagerConstants.column_ParameterGroup, typeof(string));
            _table.Columns.Add(SharedCreationManagerConstants.column_ParameterUnits, typeof(string));
            _table.Columns.Add(SharedCreationManagerConstants.column_ParameterValue, typeof(string));
            _table.Columns.Add(SharedCreationManagerConstants.column_ParameterFormula, typeof(string));
            _table.Columns.Add(SharedCreationManagerConstants.column_BuiltInStorageType, typeof(string));
            _table.Columns.Add(SharedCreationManagerConstants.column_IsInstance, typeof(bool));
            _table.Columns.Add(SharedCreationManagerConstants.column_FilePath, typeof(string));
            _table.Columns.Add(SharedCreationManagerConstants.column_ParameterDefinition, typeof(ExternalDefinition));

            textBoxFilePath = new TextBox { Dock = DockStyle.Fill, Name = "textBoxFilePath" };
            Button buttonBrowse = new Button { Text = "...", AutoSize = true };
            TableLayoutPanel top = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            top.Controls.Add(textBoxFilePath, 0, 0);
            top.Controls.Add(buttonBrowse, 1, 0);
            dataGridView = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, Name = "dataGridView" };
            Button buttonOK = new Button { Text = Localization.GetString("buttonOK"), DialogResult = DialogResult.OK, AutoSize = true };
            Button buttonCancel = new Button { Text = Localization.GetString("buttonCancel"), DialogResult = DialogResult.Cancel, AutoSize = true };
            // Right-to-left flow places Cancel, added first, at the far right with OK to its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            // The Fill grid is added before the Top and Bottom panels so that it takes only the
            // space they leave.
            Controls.Add(dataGridView);
            Controls.Add(top);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            buttonBrowse.Click += buttonBrowse_Click;
            // Attached before DataSource is set, so it also runs for the first binding, when the
            // grid generates its columns from the table's column names.
            dataGridView.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in dataGridView.Columns)
                {
                    column.Visible = !_skipColumns.Contains(column.Name) && column.Name != SharedCreationManagerConstants.column_ParameterDefinition
                                     && column.Name != SharedCreationManagerConstants.column_FilePath;
                }
            };
            dataGridView.DataSource = _table;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Shared parameters (*.txt)|*.txt" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    LoadFile(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Lists the definitions of a shared-parameter file (its GROUP and PARAM lines); the
        /// definition named like the parameter being replaced starts ticked.
        /// </summary>
        public void LoadFile(string path)
        {
            // Clearing first means loading a second file replaces the rows instead of appending to
            // them.
            textBoxFilePath.Text = path;
            _table.Rows.Clear();
            Dictionary<string, string> groups = new Dictionary<string, string>();
            // Each line is split on tabs; lines with another first field, too few fields or an
            // unparsable GUID in field 1 add nothing.
            foreach (string[] fields in File.ReadAllLines(path).Select(l => l.Split('\t')))
            {
                if (fields.Length >= 3 && fields[0] == "GROUP")
                {
                    groups[fields[1]] = fields[2];
                }
                else if (fields.Length >= 6 && fields[0] == "PARAM" && Guid.TryParse(fields[1], out Guid guid))
                {
                    // Field 3 names the data type: TEXT, LENGTH, INTEGER and YESNO map to their
                    // specs, and anything else, for example AREA, falls back to Number.
                    ForgeTypeId dataType = fields[3] == "TEXT" ? SpecTypeId.String.Text : fields[3] == "LENGTH" ? SpecTypeId.Length
                                         : fields[3] == "INTEGER" ? SpecTypeId.Int : fields[3] == "YESNO" ? SpecTypeId.Boolean.YesNo : SpecTypeId.Number;
                    ExternalDefinition definition = new ExternalDefinition(fields[2], dataType, guid);
                    groups.TryGetValue(fields[5], out string group);
                    // A row starts ticked only when a parameter was given and its name matches
                    // field 2 exactly, case included. With no parameter, every row is unticked,
                    // uses the Identity Data group label, has null value, formula and storage
                    // type, and has instance false. The units cell gets the raw type text from
                    // field 3.
                    _table.Rows.Add(_parameter != null && fields[2] == _parameter.ParameterName, fields[2], LabelUtils.GetLabelForGroup(_parameter?.BuiltInParamGroup ?? GroupTypeId.IdentityData),
                                    fields[3], _parameter?.ParameterValue, _parameter?.Formula, _parameter?.BuiltInStorageType.ToString(),
                                    _parameter?.ParameterIsInstance ?? false, path, definition);
                }
            }
        }
    }
}
