/*
 * Builds a dialog that compares a chosen library with the active Revit project and reloads
 * families picked from the result. The constructor restores the three options from the settings
 * file and lays out the controls. Compare saves the options, asks the ProjectFamiliesManager for
 * the differing families and rebuilds the browser table and status text from them.
 * ButtonReload_Click reloads the paths of the chosen rows through the same manager, then runs
 * Compare again. ShowForActiveProject runs Compare once before showing the dialog, so when Compare
 * returns null the dialog is not opened.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.ProjectManager
{
    /// <summary>
    /// Updates the project's families from a library: the library families that differ from the
    /// project's families of the same name are listed (differences coloured) and the chosen ones are
    /// loaded again. The comparison options are kept between runs.
    /// </summary>
    public class FormReloadFamilies : Form
    {
        public const string File_ReloadFamiliesSettings = "ReloadFamiliesSettings.xml";

        private readonly UIApplication _uiApp;
        private readonly ProjectFamiliesManager _manager;
        private readonly Families _library;
        private PersistanceFormReloadFamilies _settings;
        public SB_Reload_BidBrowser2 bidBrowser;
        public CheckBox CheckBoxInstanceParameters;
        public CheckBox CheckBoxOverwriteParameterValues;
        public CheckBox CheckBoxNewTypes;
        public Button ButtonReload;
        private ToolStripStatusLabel messageLabel;

        /// <summary>
        /// Families loaded by the last reload.
        /// </summary>
        public int ReloadedCount { get; private set; }

        public FormReloadFamilies(UIApplication uiApp, Families library)
        {
            _uiApp = uiApp;
            _library = library;
            _manager = new ProjectFamiliesManager(uiApp);
            // When the read gives no PersistanceFormReloadFamilies (null or another type), default
            // options are used.
            _settings = ApplicationData.DeserializeXml(typeof(PersistanceFormReloadFamilies), File_ReloadFamiliesSettings) as PersistanceFormReloadFamilies ?? new PersistanceFormReloadFamilies();
            Name = "FormReloadFamilies";
            Text = Localization.GetString("CommandUpdateFamiliesFromLibrary");
            Width = 1000;
            Height = 600;
            StartPosition = FormStartPosition.CenterScreen;

            // The three check boxes start from the restored options, so each run opens with the
            // choices of the last one.
            CheckBoxInstanceParameters = new CheckBox { Name = "checkBoxInstanceParameters", Text = Localization.GetString("checkBoxCheckInstanceParameters"), AutoSize = true, Checked = _settings.checkInstanceParameters };
            CheckBoxNewTypes = new CheckBox { Name = "checkBoxNewTypes", Text = Localization.GetString("checkBoxCheckForNewTypes"), AutoSize = true, Checked = _settings.checkForNewTypes };
            CheckBoxOverwriteParameterValues = new CheckBox { Name = "checkBoxOverwriteParameterValues", Text = Localization.GetString("checkBoxOverwriteParameterValues"), AutoSize = true, Checked = _settings.overwriteParameterValues };
            ButtonReload = new Button { Name = "buttonReload", Text = Localization.GetString("buttonReload"), AutoSize = true };
            Button buttonClose = new Button { Name = "buttonClose", Text = Localization.GetString("buttonClose"), AutoSize = true, DialogResult = DialogResult.Cancel };
            FlowLayoutPanel options = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            options.Controls.AddRange(new Control[] { CheckBoxInstanceParameters, CheckBoxNewTypes, CheckBoxOverwriteParameterValues, ButtonReload, buttonClose });
            messageLabel = new ToolStripStatusLabel();
            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(messageLabel);
            // The Fill browser is added before the Top panel and the status strip, so it is docked
            // last and takes only the space they leave.
            bidBrowser = new SB_Reload_BidBrowser2 { Dock = DockStyle.Fill, MessageLabel = messageLabel };
            Controls.Add(bidBrowser);
            Controls.Add(options);
            Controls.Add(statusStrip);
            CancelButton = buttonClose;

            // Only these two options change what is compared; the overwrite option is read from
            // the saved settings at reload time and needs no new comparison.
            CheckBoxInstanceParameters.CheckedChanged += (s, e) => Compare();
            CheckBoxNewTypes.CheckedChanged += (s, e) => Compare();
            ButtonReload.Click += ButtonReload_Click;
        }

        /// <summary>
        /// The library families that differ from the project's, by the options; null when the
        /// project has none of the library's families.
        /// </summary>
        public List<oFamily> Compare()
        {
            // Saving first makes _settings hold the current check box states, which the next call
            // reads.
            SaveSettings();
            List<oFamily> differing = _manager.SearchForSameFamiliesForRealoadInProject(_library, _settings.checkInstanceParameters, _settings.checkForNewTypes);
            // A null result becomes an empty list, so the browser still gets a valid, empty table.
            bidBrowser.UserFamilies = new Families { Family = differing ?? new List<oFamily>(), XmlInformation = _library.XmlInformation };
            // Cleared so no parameter data from the previous comparison is carried into the new
            // table.
            bidBrowser.allParameters = null;
            bidBrowser.commonParameters = null;
            // Starts null and is filled through the ref argument with the parameters of the
            // differing families.
            Dictionary<string, List<ParameterData>> parameters = null;
            oFamilyUtils.GetAllParameterNamesWithAllParameterDataForThem(bidBrowser.UserFamilies.Family, ref parameters);
            DataTable table = DataManager.BuildDataTableWithoutWorker(bidBrowser.UserFamilies, parameters, _uiApp.ActiveUIDocument?.Document, null);
            bidBrowser.InitForBrowser(_uiApp, table, new ModifyManager.SB_CommonControlers("G_ReloadFamilies", "P_ReloadFamilies"));
            // Null means no library family is in the project, while an empty list means they all
            // match; the message tells the two apart.
            messageLabel.Text = differing == null ? Localization.GetString("messageNoLibraryFamiliesInProject")
                              : string.Format(Localization.GetString("messageFamiliesToReload"), differing.Count);
            // Reload stays disabled when there is nothing to reload.
            ButtonReload.Enabled = differing != null && differing.Count > 0;
            return differing;
        }

        private void SaveSettings()
        {
            // A new settings object is built from the check boxes and written to the settings file
            // that the constructor reads.
            _settings = new PersistanceFormReloadFamilies(CheckBoxInstanceParameters.Checked, CheckBoxOverwriteParameterValues.Checked, CheckBoxNewTypes.Checked);
            ApplicationData.SerializeXml(_settings, File_ReloadFamiliesSettings);
        }

        /// <summary>
        /// Loads the families of the selected rows (all rows when none is selected) again.
        /// </summary>
        public void ButtonReload_Click(object sender, EventArgs e)
        {
            SaveSettings();
            // An empty selection falls back to every row.
            List<DataGridViewRow> rows = bidBrowser.GetDataGridViewSelectedRows();
            if (rows.Count == 0)
            {
                rows = bidBrowser.GetAllRows();
            }
            // Convert.ToString gives an empty string for a null or DBNull cell, so such rows are
            // dropped; Distinct keeps a path that several rows share from being reloaded twice.
            List<string> paths = rows.Select(r => Convert.ToString(r.Cells[SBGlobalConstants.ColumnName_FullPath].Value)).Where(p => p.Length > 0).Distinct().ToList();
            int reloaded = 0;
            _manager.ReloadFamilies(paths, false, false, _settings.overwriteParameterValues, ref reloaded);
            ReloadedCount = reloaded;
            // Comparing again removes the families that now match the library from the list.
            Compare();
            // Must come after Compare, which sets its own message, so the reload count is what
            // stays visible.
            messageLabel.Text = string.Format(Localization.GetString("messageFamiliesReloaded"), reloaded);
        }
    
        /// <summary>
        /// Asks for the library, compares it with the active project and, when some of its families
        /// are in the project, shows them for reloading; false when nothing was shown.
        /// </summary>
        public static bool ShowForActiveProject(UIApplication uiApp)
        {
            // No open document, or an open family document, means there is no project to compare
            // with.
            if (uiApp?.ActiveUIDocument?.Document == null || uiApp.ActiveUIDocument.Document.IsFamilyDocument)
            {
                MessageBox.Show(Localization.GetString("messageOpenProject"), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            Families library = FamiliesUtils.OpenFamiliesLibraryChosenByUser(Localization.GetString("CommandUpdateFamiliesFromLibrary"), out string libraryPath);
            if (library == null)
            {
                return false;
            }
            using (FormReloadFamilies form = new FormReloadFamilies(uiApp, library))
            {
                // The comparison runs before the dialog is shown, so a library with no family in
                // the project ends here and the form is only disposed.
                if (form.Compare() == null)
                {
                    MessageBox.Show(Localization.GetString("messageNoLibraryFamiliesInProject"), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                form.ShowDialog();
            }
            return true;
        }
}
}
