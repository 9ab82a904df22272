/*
 * Binds a data view to an auto-generating grid placed in a three-row layout: a message label on
 * top, the grid filling the middle, and the OK and Cancel buttons at the bottom right. Whenever
 * the binding completes, the three optional arrays are applied to the grid's columns by position.
 * _isLoded turns true once the form has first been shown.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace EvriTra.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// Shows a data view in a grid with a message line and OK/Cancel; the matrices set each column's
    /// visibility, width and header text (in column order, where given).
    /// </summary>
    public class FormShowData : Form
    {
        public DataGridView dataGrid;
        public Label _msg;
        public Button buttonOK;
        public Button buttonCancel;
        /// <summary>
        /// False until the Shown event, and true from then on.
        /// </summary>
        public bool _isLoded;
        /// <summary>
        /// The three arrays are read by column index; each may be null or shorter than the column
        /// list.
        /// </summary>
        private readonly bool[] _columnsVisibilityMatrix;
        private readonly int[] _columnsWidthsMatrix;
        private readonly string[] _columnsHeaderTextsMatrix;

        public TableLayoutPanel TableLayoutMain { get; set; }

        public TableLayoutPanel TableLayoutPanelOkCancel { get; set; }

        public FormShowData(DataView dataView, string caption, DataGridViewSelectionMode selectionMode,
                            bool[] columnsVisibilityMatrix, int[] columnsWidthsMatrix, string[] columnsHeaderTextsMatrix,
                            bool readOnly)
        {
            _columnsVisibilityMatrix = columnsVisibilityMatrix;
            _columnsWidthsMatrix = columnsWidthsMatrix;
            _columnsHeaderTextsMatrix = columnsHeaderTextsMatrix;
            Text = caption;
            StartPosition = FormStartPosition.CenterParent;

            dataGrid = new DataGridView
            {
                Name = "dataGrid",
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = readOnly,
                SelectionMode = selectionMode,
                AutoGenerateColumns = true
            };
            _msg = new Label { Name = "_msg", AutoSize = true, Dock = DockStyle.Fill };
            buttonOK = new Button { Name = "buttonOK", Text = Ac.Mui.Localization.GetString("buttonOK"), DialogResult = DialogResult.OK, AutoSize = true, MinimumSize = new System.Drawing.Size(80, 27) };
            buttonCancel = new Button { Name = "buttonCancel", Text = Ac.Mui.Localization.GetString("buttonCancel"), DialogResult = DialogResult.Cancel, AutoSize = true, MinimumSize = new System.Drawing.Size(80, 27) };
            // Anchored right in its auto-sized row, so the buttons stay at the right edge as the
            // form resizes.
            TableLayoutPanelOkCancel = new TableLayoutPanel { Name = "TableLayoutPanelOkCancel", AutoSize = true, ColumnCount = 2, RowCount = 1, Anchor = AnchorStyles.Right };
            TableLayoutPanelOkCancel.ColumnStyles.Add(new ColumnStyle());
            TableLayoutPanelOkCancel.ColumnStyles.Add(new ColumnStyle());
            TableLayoutPanelOkCancel.Controls.Add(buttonOK, 0, 0);
            TableLayoutPanelOkCancel.Controls.Add(buttonCancel, 1, 0);
            // Only the middle row takes a percentage, so the label and buttons keep their natural
            // height and the grid gets the rest.
            TableLayoutMain = new TableLayoutPanel { Name = "TableLayoutMain", Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
            TableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            TableLayoutMain.RowStyles.Add(new RowStyle());
            TableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            TableLayoutMain.RowStyles.Add(new RowStyle());
            TableLayoutMain.Controls.Add(_msg, 0, 0);
            TableLayoutMain.Controls.Add(dataGrid, 0, 1);
            TableLayoutMain.Controls.Add(TableLayoutPanelOkCancel, 0, 2);
            Controls.Add(TableLayoutMain);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;

            // Attached before DataSource is set, so the column settings are applied to the first
            // binding too.
            dataGrid.DataBindingComplete += dataGrid_DataBindingComplete;
            dataGrid.DataSource = dataView;
            Shown += (s, e) => _isLoded = true;
        }

        /// <summary>
        /// Example: visibility {true, false} and widths {0, 150, 90} on three columns give this
        /// result. The first column stays visible at its default width, the second is hidden at
        /// 150, and the third stays visible at 90.
        /// </summary>
        private void dataGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            for (int i = 0; i < dataGrid.Columns.Count; i++)
            {
                DataGridViewColumn column = dataGrid.Columns[i];
                if (_columnsVisibilityMatrix != null && i < _columnsVisibilityMatrix.Length)
                {
                    column.Visible = _columnsVisibilityMatrix[i];
                }
                // A width of zero or less leaves the grid's own width for that column.
                if (_columnsWidthsMatrix != null && i < _columnsWidthsMatrix.Length && _columnsWidthsMatrix[i] > 0)
                {
                    column.Width = _columnsWidthsMatrix[i];
                }
                // A null entry keeps the header taken from the data column's name.
                if (_columnsHeaderTextsMatrix != null && i < _columnsHeaderTextsMatrix.Length && _columnsHeaderTextsMatrix[i] != null)
                {
                    column.HeaderText = _columnsHeaderTextsMatrix[i];
                }
            }
        }
    }
}
