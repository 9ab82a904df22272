/*
 * Loads the sub-category table from the given file into a DataTable bound to a grid, lets the user
 * edit it in place, and writes it back to the same file on Save.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EvriTra.Revit.SmartBrowser.SubCategories;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// Edits the sub-category table: one row per sub-category (category, name, line weights,
    /// colour, material, whether it is created). Save writes the table back to its file.
    /// </summary>
    public class FormSubCategoriesConfiguration : Form
    {
        private readonly string _filePath;
        private DataGridView dataGridViewSubCategories;
        private Button buttonSave;
        private Button buttonCancel;

        public FormSubCategoriesConfiguration(string filePath)
        {
            _filePath = filePath;
            InitializeComponent();
            Table = SubCategoriesTable.Read(filePath);
            dataGridViewSubCategories.DataSource = Table;
            // The columns are generated by binding the DataSource, so their headers are renamed
            // afterwards, each from its DataPropertyName.
            foreach (DataGridViewColumn column in dataGridViewSubCategories.Columns)
            {
                column.HeaderText = SBGlobalConstants.GetColumnName(column.DataPropertyName);
            }
        }

        public DataTable Table { get; }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // EndEdit commits a cell still being edited, so its value is in the table before the
            // write. Cancel never writes, and its edits stay only in Table.
            dataGridViewSubCategories.EndEdit();
            SubCategoriesTable.Write(Table, _filePath);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.dataGridViewSubCategories = new DataGridView();
            this.buttonSave = new Button();
            this.buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)this.dataGridViewSubCategories).BeginInit();
            this.SuspendLayout();
            this.dataGridViewSubCategories.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewSubCategories.Location = new Point(12, 12);
            this.dataGridViewSubCategories.Name = "dataGridViewSubCategories";
            this.dataGridViewSubCategories.Size = new Size(660, 300);
            this.dataGridViewSubCategories.TabIndex = 0;
            this.buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonSave.Location = new Point(516, 324);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(75, 23);
            this.buttonSave.Text = Localization.GetString("buttonSave");
            this.buttonSave.TabIndex = 1;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(597, 324);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = Localization.GetString("buttonCancel");
            this.buttonCancel.TabIndex = 2;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(684, 359);
            this.Controls.AddRange(new Control[] { this.dataGridViewSubCategories, this.buttonSave, this.buttonCancel });
            this.Name = "FormSubCategoriesConfiguration";
            this.Text = Localization.GetString("commandSubCategoriesDataLoadConfiguration");
            this.StartPosition = FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)this.dataGridViewSubCategories).EndInit();
            this.ResumeLayout(false);
        }
    }
}
