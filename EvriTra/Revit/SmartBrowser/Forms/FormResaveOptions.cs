/*
 * Collects a folder, an optional template and a backup flag for a batch run, then turns the folder
 * and the filter string into the list of files to process. The caller passes the title, the filter
 * string and whether a template is needed; the template row is hidden when it is not. OK runs
 * Validate and closes only when it returns null. After an OK result, RootPath is therefore an
 * existing folder and, when asked for, TemplatePath is an existing file, which GetFilePaths
 * depends on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// Options of a batch over family or project files (update, upgrade, transfer units): the
    /// folder whose files (with its sub-folders) are processed, the file filter ("*.rfa", or several
    /// joined by '|'), whether the backup copies are deleted afterwards and, for a unit transfer,
    /// the template the units come from.
    /// </summary>
    public class FormResaveOptions : Form
    {
        /// <summary>
        /// Decides both whether the template row is shown and whether Validate requires a template.
        /// </summary>
        private readonly bool _askForTemplate;

        private Label labelFolder;
        private TextBox textBoxFolder;
        private Button buttonBrowseFolder;
        private Label labelTemplate;
        private TextBox textBoxTemplate;
        private Button buttonBrowseTemplate;
        private Label labelFilters;
        private CheckBox checkBoxDeleteBackupFiles;
        private Button buttonOK;
        private Button buttonCancel;

        public FormResaveOptions(string title, string filters, bool askForTemplate)
        {
            _askForTemplate = askForTemplate;
            Filters = filters;
            InitializeComponent();
            Text = title;
            // The filter string is shown with '|' replaced by ', ', so "*.rfa|*.rft" reads "*.rfa,
            // *.rft".
            labelFilters.Text = Localization.GetString("labelFileFilter") + " " + filters.Replace("|", ", ");
            labelTemplate.Visible = textBoxTemplate.Visible = buttonBrowseTemplate.Visible = askForTemplate;
        }

        public string Filters { get; }

        public string RootPath
        {
            // Both paths are trimmed when read, so spaces around the text never reach the file
            // checks or the search.
            get { return textBoxFolder.Text.Trim(); }
            set { textBoxFolder.Text = value; }
        }

        public string TemplatePath
        {
            get { return textBoxTemplate.Text.Trim(); }
            set { textBoxTemplate.Text = value; }
        }

        public bool DeleteBackupFiles
        {
            get { return checkBoxDeleteBackupFiles.Checked; }
            set { checkBoxDeleteBackupFiles.Checked = value; }
        }

        /// <summary>
        /// The files under the folder and its sub-folders that match one of the filters, each once,
        /// in name order.
        /// </summary>
        public List<string> GetFilePaths()
        {
            // Each '|'-separated pattern is searched through all sub-folders, and
            // Directory.GetFiles throws if RootPath does not exist. A file matched by two patterns
            // appears once, compared without case, and the list is sorted by full path. For
            // example, "*.rfa|*.RFA" over a folder holding a.rfa and sub\b.rfa gives those two
            // paths once each.
            return Filters.Split('|')
                .SelectMany(filter => Directory.GetFiles(RootPath, filter.Trim(), SearchOption.AllDirectories))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(path => path, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// The message that keeps the dialog open: no existing folder, or no existing template when
        /// one is asked for. Null when the options can be used.
        /// </summary>
        public string Validate()
        {
            // The checks run in this order, so a missing folder is reported even when the template
            // is missing as well.
            if (string.IsNullOrEmpty(RootPath) || !Directory.Exists(RootPath))
            {
                return Localization.GetString("messageSelectFolder");
            }
            // When no template is asked for, whatever the hidden template box holds is ignored.
            if (_askForTemplate && (string.IsNullOrEmpty(TemplatePath) || !File.Exists(TemplatePath)))
            {
                return Localization.GetString("messageSelectTemplate");
            }
            return null;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string message = Validate();
            if (message != null)
            {
                MessageBox.Show(message, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonBrowseFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // Browsing starts from the folder currently typed in the box.
                dialog.SelectedPath = RootPath;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    RootPath = dialog.SelectedPath;
                }
            }
        }

        private void buttonBrowseTemplate_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // Project templates, projects, family templates and families are all offered as
                // template sources.
                dialog.Filter = "Revit (*.rte;*.rvt;*.rft;*.rfa)|*.rte;*.rvt;*.rft;*.rfa";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    TemplatePath = dialog.FileName;
                }
            }
        }

        private void InitializeComponent()
        {
            this.labelFolder = new Label();
            this.textBoxFolder = new TextBox();
            this.buttonBrowseFolder = new Button();
            this.labelTemplate = new Label();
            this.textBoxTemplate = new TextBox();
            this.buttonBrowseTemplate = new Button();
            this.labelFilters = new Label();
            this.checkBoxDeleteBackupFiles = new CheckBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.labelFolder.AutoSize = true;
            this.labelFolder.Location = new Point(12, 12);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Text = Localization.GetString("labelFolder");
            this.textBoxFolder.Location = new Point(12, 30);
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.Size = new Size(360, 20);
            this.textBoxFolder.TabIndex = 0;
            this.buttonBrowseFolder.Location = new Point(378, 28);
            this.buttonBrowseFolder.Name = "buttonBrowseFolder";
            this.buttonBrowseFolder.Size = new Size(30, 23);
            this.buttonBrowseFolder.Text = "...";
            this.buttonBrowseFolder.TabIndex = 1;
            this.buttonBrowseFolder.Click += new EventHandler(this.buttonBrowseFolder_Click);
            this.labelTemplate.AutoSize = true;
            this.labelTemplate.Location = new Point(12, 58);
            this.labelTemplate.Name = "labelTemplate";
            this.labelTemplate.Text = Localization.GetString("labelTemplate");
            this.textBoxTemplate.Location = new Point(12, 76);
            this.textBoxTemplate.Name = "textBoxTemplate";
            this.textBoxTemplate.Size = new Size(360, 20);
            this.textBoxTemplate.TabIndex = 2;
            this.buttonBrowseTemplate.Location = new Point(378, 74);
            this.buttonBrowseTemplate.Name = "buttonBrowseTemplate";
            this.buttonBrowseTemplate.Size = new Size(30, 23);
            this.buttonBrowseTemplate.Text = "...";
            this.buttonBrowseTemplate.TabIndex = 3;
            this.buttonBrowseTemplate.Click += new EventHandler(this.buttonBrowseTemplate_Click);
            this.labelFilters.AutoSize = true;
            this.labelFilters.Location = new Point(12, 106);
            this.labelFilters.Name = "labelFilters";
            this.checkBoxDeleteBackupFiles.AutoSize = true;
            this.checkBoxDeleteBackupFiles.Location = new Point(12, 128);
            this.checkBoxDeleteBackupFiles.Name = "checkBoxDeleteBackupFiles";
            this.checkBoxDeleteBackupFiles.Text = Localization.GetString("checkBoxDeleteBackupFiles");
            this.checkBoxDeleteBackupFiles.TabIndex = 4;
            this.buttonOK.Location = new Point(252, 160);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Text = Localization.GetString("buttonOK");
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(333, 160);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = Localization.GetString("buttonCancel");
            this.buttonCancel.TabIndex = 6;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(420, 195);
            this.Controls.AddRange(new Control[] { this.labelFolder, this.textBoxFolder, this.buttonBrowseFolder, this.labelTemplate, this.textBoxTemplate, this.buttonBrowseTemplate, this.labelFilters, this.checkBoxDeleteBackupFiles, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormResaveOptions";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
