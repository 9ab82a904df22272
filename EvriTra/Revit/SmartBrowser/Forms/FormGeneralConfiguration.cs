/*
 * Builds a dialog with one check box in code and fills it from the saved general configuration
 * when constructed. LoadConfiguration reads a DataLoadConfigurationFields into
 * _generalConfiguration and copies its flag to the box. SaveConfiguration copies the box back into
 * that same object and serializes it, so fields the form does not show go back out as they were
 * read. OK closes the dialog only after a successful save; otherwise a warning is shown and the
 * dialog stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ac.Mui;
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.Forms
{
    /// <summary>
    /// The add-in's general options, kept in GeneralConfigurationFile.xml (read again by the
    /// start-up): whether the family browser opens in its own window when the host starts.
    /// </summary>
    public class FormGeneralConfiguration : Form
    {
        private readonly CheckBox checkBoxStartExternalSmartBrowserAutomaticaly = new CheckBox();
        private readonly Button buttonOK = new Button();
        private readonly Button buttonCancel = new Button();
        /// <summary>
        /// Set by LoadConfiguration and never null after it. SaveConfiguration relies on this, so
        /// it must not run before a load.
        /// </summary>
        private DataLoadConfigurationFields _generalConfiguration;

        public FormGeneralConfiguration()
        {
            Name = "FormGeneralConfiguration";
            Text = Localization.GetString("commandGeneralConfiguration");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(380, 90);

            checkBoxStartExternalSmartBrowserAutomaticaly.Name = "checkBoxStartExternalSmartBrowserAutomaticaly";
            checkBoxStartExternalSmartBrowserAutomaticaly.Text = Localization.GetString("checkBoxStartExternalSmartBrowserAutomaticaly");
            checkBoxStartExternalSmartBrowserAutomaticaly.Location = new Point(12, 12);
            checkBoxStartExternalSmartBrowserAutomaticaly.Size = new Size(356, 24);

            buttonOK.Name = "buttonOK";
            buttonOK.Text = Localization.GetString("buttonOK");
            buttonOK.Location = new Point(212, 55);
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Text = Localization.GetString("buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(293, 55);

            Controls.AddRange(new Control[] { checkBoxStartExternalSmartBrowserAutomaticaly, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;

            // Loaded last, after the check box exists, because loading writes to the box through
            // StartExternalSmartBrowserAutomaticaly.
            LoadConfiguration();
        }

        public bool StartExternalSmartBrowserAutomaticaly
        {
            get { return checkBoxStartExternalSmartBrowserAutomaticaly.Checked; }
            set { checkBoxStartExternalSmartBrowserAutomaticaly.Checked = value; }
        }

        /// <summary>
        /// Reads the saved options; a missing or unreadable file gives the defaults.
        /// </summary>
        public void LoadConfiguration()
        {
            try
            {
                // The direct cast throws if the deserializer returns another type, and that
                // exception is caught below like any read failure.
                _generalConfiguration = (DataLoadConfigurationFields)ApplicationData.DeserializeXml(typeof(DataLoadConfigurationFields),
                    SBGlobalConstants.File_GeneralConfigurationFile, Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90);
            }
            catch
            {
                _generalConfiguration = null;
            }
            // A null result, whether from the catch or from the read itself, falls back to a new
            // object, so the flag takes the default of DataLoadConfigurationFields.
            _generalConfiguration ??= new DataLoadConfigurationFields();
            StartExternalSmartBrowserAutomaticaly = _generalConfiguration.StartExternalSmartBrowserAutomaticaly;
        }

        /// <summary>
        /// Writes the options as the form shows them; false when the file cannot be written.
        /// </summary>
        public bool SaveConfiguration()
        {
            // The box's value goes into the kept object before the write is tried, so the
            // in-memory object holds the new value even when the write fails.
            _generalConfiguration.StartExternalSmartBrowserAutomaticaly = StartExternalSmartBrowserAutomaticaly;
            try
            {
                // The serializer's own bool is returned, and an exception also counts as false.
                return ApplicationData.SerializeXml(_generalConfiguration, SBGlobalConstants.File_GeneralConfigurationFile,
                    Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90);
            }
            catch
            {
                return false;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // A failed save returns before DialogResult is set, so the dialog stays open and the
            // user can try again or cancel.
            if (!SaveConfiguration())
            {
                MessageBox.Show(Localization.GetString("messageConfigurationNotSaved"), ConfigAppDomain.GetComponentDisplayName(),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
