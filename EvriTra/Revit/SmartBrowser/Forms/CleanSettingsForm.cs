/*
 * Shows eight check boxes for the purge options, fills them from the last saved options when the
 * form is built, and writes them back when OK is pressed. The CleanSettings property is the only
 * bridge between the boxes and a PurgeSettingsXML: its getter builds a new object from the boxes,
 * and its setter copies an object onto them. InitializeComponent must run before the constructor
 * touches CleanSettings, because the boxes are created there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// The purge options: what a purge removes (annotation symbols, nested families, fill and line
    /// patterns, materials, sub-categories), whether only unused items go and whether nested
    /// families are purged too. The last options used are kept in the settings folder.
    /// </summary>
    public class CleanSettingsForm : Form
    {
        private CheckBox checkBoxAnnotationSymbols;
        private CheckBox checkBoxNestedFamilies;
        private CheckBox checkBoxFillPatterns;
        private CheckBox checkBoxLinePatterns;
        private CheckBox checkBoxMaterials;
        private CheckBox checkBoxSubCategories;
        private CheckBox checkBoxDeleteUnusedItems;
        private CheckBox checkBoxPurgeInsideNestedFamilies;
        private Button buttonOK;
        private Button buttonCancel;

        public CleanSettingsForm()
        {
            InitializeComponent();
            PurgeSettingsXML saved = ApplicationData.DeserializeXml(typeof(PurgeSettingsXML), Resources.SmartBrowser_CleanSettings) as PurgeSettingsXML;
            // When DeserializeXml returns null or an object of another type, the as-cast gives
            // null. In that case the six categories and DeleteUnusedItems are all ticked, while
            // PurgeInsideNestedFamilies is not set and keeps whatever PurgeSettingsXML gives it.
            CleanSettings = saved ?? new PurgeSettingsXML { AnnotationSymbols = true, NestedFamilies = true, FillPatterns = true, LinePatterns = true, Materials = true, SubCategories = true, DeleteUnusedItems = true };
        }

        public PurgeSettingsXML CleanSettings
        {
            get
            {
                // Each read builds a fresh object, so changing the returned object ticks or
                // unticks nothing in the form.
                return new PurgeSettingsXML
                {
                    AnnotationSymbols = checkBoxAnnotationSymbols.Checked,
                    NestedFamilies = checkBoxNestedFamilies.Checked,
                    FillPatterns = checkBoxFillPatterns.Checked,
                    LinePatterns = checkBoxLinePatterns.Checked,
                    Materials = checkBoxMaterials.Checked,
                    SubCategories = checkBoxSubCategories.Checked,
                    DeleteUnusedItems = checkBoxDeleteUnusedItems.Checked,
                    PurgeInsideNestedFamilies = checkBoxPurgeInsideNestedFamilies.Checked,
                };
            }
            set
            {
                // value must not be null. Each flag replaces whatever the user had ticked in its
                // box.
                checkBoxAnnotationSymbols.Checked = value.AnnotationSymbols;
                checkBoxNestedFamilies.Checked = value.NestedFamilies;
                checkBoxFillPatterns.Checked = value.FillPatterns;
                checkBoxLinePatterns.Checked = value.LinePatterns;
                checkBoxMaterials.Checked = value.Materials;
                checkBoxSubCategories.Checked = value.SubCategories;
                checkBoxDeleteUnusedItems.Checked = value.DeleteUnusedItems;
                checkBoxPurgeInsideNestedFamilies.Checked = value.PurgeInsideNestedFamilies;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The options are written only here. Cancel closes through its button's DialogResult
            // without writing, so the file keeps the previous options.
            ApplicationData.SerializeXml(CleanSettings, Resources.SmartBrowser_CleanSettings);
            DialogResult = DialogResult.OK;
            Close();
        }

        private CheckBox NewCheckBox(string name, int top)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.AutoSize = true;
            checkBox.Location = new Point(12, top);
            checkBox.Name = name;
            checkBox.Text = Localization.GetString(name);
            // Integer division keeps the tab order top to bottom. The tops 12, 36, 60, 84, 108 and
            // 132 give 0 to 5, and 166 and 190 give 6 and 7, all below the buttons' 20 and 21.
            checkBox.TabIndex = top / 24;
            return checkBox;
        }

        /// <summary>
        /// Each check box's name doubles as its localization key. The last two boxes start at 166
        /// rather than 156, which leaves a wider gap below the six category boxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxAnnotationSymbols = NewCheckBox("checkBoxAnnotationSymbols", 12);
            this.checkBoxNestedFamilies = NewCheckBox("checkBoxNestedFamilies", 36);
            this.checkBoxFillPatterns = NewCheckBox("checkBoxFillPatterns", 60);
            this.checkBoxLinePatterns = NewCheckBox("checkBoxLinePatterns", 84);
            this.checkBoxMaterials = NewCheckBox("checkBoxMaterials", 108);
            this.checkBoxSubCategories = NewCheckBox("checkBoxSubCategories", 132);
            this.checkBoxDeleteUnusedItems = NewCheckBox("checkBoxDeleteUnusedItems", 166);
            this.checkBoxPurgeInsideNestedFamilies = NewCheckBox("checkBoxPurgeInsideNestedFamilies", 190);
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.buttonOK.Location = new Point(132, 224);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Text = Localization.GetString("buttonOK");
            this.buttonOK.TabIndex = 20;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(213, 224);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = Localization.GetString("buttonCancel");
            this.buttonCancel.TabIndex = 21;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(300, 259);
            this.Controls.AddRange(new Control[] { this.checkBoxAnnotationSymbols, this.checkBoxNestedFamilies, this.checkBoxFillPatterns, this.checkBoxLinePatterns, this.checkBoxMaterials, this.checkBoxSubCategories, this.checkBoxDeleteUnusedItems, this.checkBoxPurgeInsideNestedFamilies, this.buttonOK, this.buttonCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CleanSettingsForm";
            this.Text = Localization.GetString("commandPurgeFamily");
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
