using System;
using System.Drawing;
using System.Windows.Forms;
using Ac.Mui;
using EvriTra.Revit.SmartBrowser.XMLDataClases;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// Asks what Smart-Clean purges from the families: one check box per kind of unused item.
    /// </summary>
    public class CleanSettingsForm : Form
    {
        private readonly CheckBox checkBoxAnnotationSymbols = new CheckBox();
        private readonly CheckBox checkBoxNestedFamilies = new CheckBox();
        private readonly CheckBox checkBoxFillPatterns = new CheckBox();
        private readonly CheckBox checkBoxLinePatterns = new CheckBox();
        private readonly CheckBox checkBoxMaterials = new CheckBox();
        private readonly CheckBox checkBoxSubCategories = new CheckBox();
        private readonly CheckBox checkBoxDeleteUnusedItems = new CheckBox();
        private readonly CheckBox checkBoxPurgeInsideNestedFamilies = new CheckBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();

        public CleanSettingsForm()
        {
            Text = Localization.GetString("CleanSettingsForm");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(300, 290);

            var checkBoxes = new[] { checkBoxAnnotationSymbols, checkBoxNestedFamilies, checkBoxFillPatterns, checkBoxLinePatterns,
                checkBoxMaterials, checkBoxSubCategories, checkBoxDeleteUnusedItems, checkBoxPurgeInsideNestedFamilies };
            var names = new[] { "checkBoxAnnotationSymbols", "checkBoxNestedFamilies", "checkBoxFillPatterns", "checkBoxLinePatterns",
                "checkBoxMaterials", "checkBoxSubCategories", "checkBoxDeleteUnusedItems", "checkBoxPurgeInsideNestedFamilies" };
            for (int i = 0; i < checkBoxes.Length; i++)
            {
                checkBoxes[i].Name = names[i];
                checkBoxes[i].Text = Localization.GetString(names[i]);
                checkBoxes[i].Location = new Point(12, 12 + i * 28);
                checkBoxes[i].Size = new Size(276, 24);
                checkBoxes[i].Checked = true;
                Controls.Add(checkBoxes[i]);
            }
            checkBoxPurgeInsideNestedFamilies.Checked = false;

            buttonOK.Text = Localization.GetString("buttonOK");
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(132, 255);
            buttonCancel.Text = Localization.GetString("buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(213, 255);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// What to purge, as the check boxes stand.
        /// </summary>
        public PurgeSettingsXML CleanSettings
        {
            get
            {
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
        }
    }
}
