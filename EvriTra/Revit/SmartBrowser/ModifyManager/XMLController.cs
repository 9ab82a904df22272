/*
 * Keeps a job's family library in timestamped XML backup copies and lets the user switch between
 * them, save, replace, describe and delete them. Each backup's name is the timestamp used as its
 * file name. That name maps to its full path in _fileNamePath and also appears as an item in
 * comboBoxSaved, next to a fixed Original entry that points at _originalFilePath. Selecting an
 * item reloads the browser and repoints the shared configuration folders and file names to that
 * backup. Saving writes a new timestamped file and either adds it (Save As) or swaps it in for the
 * selected one (Save), moving or copying the configuration files and folders with it. The
 * _isLoaded flag lets code change the selection without triggering a reload, and a timer keeps the
 * save buttons disabled while the clock still yields the selected backup's name.
 */
using System.ComponentModel;
using System.IO;
using System.Data;
using System.Windows.Forms;

using Ac.Mui;

using EvriTra.ProgressBar;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.CgTraderWeb;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;

using Microsoft.VisualBasic.Devices;

using static EvriTra.Revit.SmartBrowser.ModifyManager.FormModifyFamilies;

using ApplicationData = EvriTra.Utilities.AppDomainUtils.ApplicationData;
using EvriTra.Revit.SmartBrowser.Common;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class XMLController : UserControl
    {
        #region controlers

        /// <summary>
        /// Raised after a backup with at least one family has been loaded into the browser from the
        /// list, with the combo box's own sender and event arguments.
        /// </summary>
        public EventHandler AfterSelectBackUp;
        /// <summary>
        /// Raised by both SaveAs and Save before the data snapshot is taken, with null sender and
        /// arguments, so handlers can push pending edits into the browser first.
        /// </summary>
        public EventHandler BeforeSaveAs;
        /// <summary>
        /// Raised at the end of both save paths with null arguments, even when writing the file
        /// failed and no list entry was added.
        /// </summary>
        public EventHandler AfterSaveAs;

        #endregion

        #region members

        /// <summary>
        /// Recreated by each StartTimer call. Its ticks compare the clock-based name against
        /// _compare to decide whether Save and Save As may be enabled.
        /// </summary>
        private System.Windows.Forms.Timer _timer;
        private ConfigController _configController;
        private string _readingData = Localization.GetString("globalCaptionProceedingData");
        private string _savingData = Localization.GetString("messageSavingData");
        /// <summary>
        /// Name of the backup that was selected when the timer last started. It stays empty when
        /// nothing was selected, which lets the first tick enable the buttons at once.
        /// </summary>
        private string _compare = string.Empty;
        /// <summary>
        /// Folder in which backups are listed and written. SaveFamiliesBackUpFile creates it on
        /// demand.
        /// </summary>
        private string _jobDirectory = SBGlobalConstants.InitialDirectory;

        private SB_BidBrowser2 _bidBrowser;

        private XmlInformation _xmlInformation;

        /// <summary>
        /// Maps each list entry (a backup's file name without extension, or the localized Original
        /// caption) to the XML path that is loaded, overwritten or deleted for it.
        /// </summary>
        private Dictionary<string, string> _fileNamePath;
        /// <summary>
        /// While false, SelectedIndexChanged does nothing, so code can set the selection without
        /// reloading the browser. Most callers lower it, set the selection and then raise it again.
        /// </summary>
        private bool _isLoaded = true;
        /// <summary>
        /// Path stored under the Original entry the first time FillComboBoxWithSavedBackUps runs,
        /// so it must be set before that call.
        /// </summary>
        private string _originalFilePath = string.Empty;

        #endregion

        #region Getters and Setters

        public Dictionary<string, string> FileNamePath
        {
            get { return _fileNamePath; }
            set { _fileNamePath = value; }
        }

        public XmlInformation XmlInformation
        {
            get { return _xmlInformation; }
            set { _xmlInformation = value; }
        }

        public ConfigController ConfigController
        {
            get { return _configController; }
        }

        public SB_BidBrowser2 BidBrowser
        {
            get { return _bidBrowser; }
            set { _bidBrowser = value; }
        }

        public Button ButtonSaveAs
        {
            get { return buttonSaveAs; }
            set { buttonSaveAs = value; }
        }

        public Button ButtonDelete
        {
            get { return buttonDelete; }
            set { buttonDelete = value; }
        }

        public Button ButtonShowEdit
        {
            get { return buttonShowEdit; }
            set { buttonShowEdit = value; }
        }

        public Button ButtonSave
        {
            get { return buttonSave; }
            set { buttonSave = value; }
        }

        public TextBox TextBoxShortDescription
        {
            get { return textBoxShortDescription; }
            set { textBoxShortDescription = value; }
        }

        public ComboBox ComboBoxSaved
        {
            get { return comboBoxSaved; }
            set { comboBoxSaved = value; }
        }

        public bool SavingAs = false;

        public string OriginalFilePath
        {
            get { return _originalFilePath; }
            set { _originalFilePath = value; }
        }

        /// <summary>
        /// Read when backups are listed and when a new one is written. Changing it after
        /// FillComboBoxWithSavedBackUps does not refresh the list.
        /// </summary>
        public string JobDirectory
        {
            get { return _jobDirectory; }
            set { _jobDirectory = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the control with its buttons and list disabled.
        /// </summary>
        public XMLController()
        {
            InitializeComponent();

            // Save and Save As are enabled later by the timer, whose tick calls
            // DisableControl(false) once the clock has moved past the selected backup's name.
            buttonSaveAs.Enabled = false;
            buttonSave.Enabled = false;
            comboBoxSaved.Enabled = false;
            buttonDelete.Enabled = false;
            buttonShowEdit.Enabled = false;

            Localization.SetControlsText(this);
        }

        /// <summary>
        /// Constructor for usage.
        /// </summary>
        public XMLController(TableLayoutPanel place, int row, int column, ConfigController configController)
            : this()
        {
            // TableLayoutPanel.Controls.Add takes the column before the row, which is why the
            // arguments are swapped here. The config controller is needed for the configuration
            // copying and renaming done after saves.
            place.Controls.Add(this, column, row);
            _configController = configController;
        }

        #endregion

        #region Events

        private void comboBoxSaved_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Programmatic selections made with _isLoaded lowered end here, leaving the browser as
            // it is.
            if (_isLoaded)
            {
                if (comboBoxSaved.SelectedItem != null && !string.IsNullOrEmpty(comboBoxSaved.SelectedItem.ToString()))
                {
                    try
                    {
                        // Resets the browser's step counter before the new library is loaded.
                        _bidBrowser.steps = 0;

                        // The selected text is the lookup key, so every list item must also be a
                        // key in _fileNamePath. A missing key throws and is swallowed by the catch
                        // below.
                        var data = FamiliesUtils.OpenFamiliesLibraryFromPath(_fileNamePath[comboBoxSaved.SelectedItem.ToString()], true);
                        if (data != null)
                        {
                            FamiliesUtils.OrderFamiliesByFolderParentName(data);
                        }

                        // These are the defaults, used for the Original entry: the configuration
                        // folders sit directly under TopFolder, and the parameter and grouping
                        // file names are built from JobName.
                        SBGlobalConstants.Folder_CurrentMultiConfig = TopFolder + "\\" + SBGlobalConstants.Folder_MultiConfig;
                        SBGlobalConstants.Folder_CurrentSortFilter = TopFolder + "\\" + SBGlobalConstants.Folder_SortFilter;

                        SB_CommonControlers.selectedParametersFileName = SBGlobalConstants.Prefix__sp + JobName + ".xml";
                        SB_CommonControlers.groupingFileName = SBGlobalConstants.Prefix__sg + JobName + ".xml";

                        // For a backup named X, the folders become TopFolder\X\<multi-config
                        // folder> and TopFolder\X\<sort/filter folder>, and the file names become
                        // Prefix__sp + X + ".xml" and Prefix__sg + X + ".xml".
                        if (!comboBoxSaved.SelectedItem.ToString().Equals(Localization.GetString("comboBoxItemOriginal")))
                        {
                            SBGlobalConstants.Folder_CurrentMultiConfig = TopFolder + "\\" + comboBoxSaved.SelectedItem.ToString() + "\\" + SBGlobalConstants.Folder_MultiConfig;
                            SBGlobalConstants.Folder_CurrentSortFilter = TopFolder + "\\" + comboBoxSaved.SelectedItem.ToString() + "\\" + SBGlobalConstants.Folder_SortFilter;

                            SB_CommonControlers.selectedParametersFileName = SBGlobalConstants.Prefix__sp + comboBoxSaved.SelectedItem.ToString() + ".xml";
                            SB_CommonControlers.groupingFileName = SBGlobalConstants.Prefix__sg + comboBoxSaved.SelectedItem.ToString() + ".xml";
                        }

                        // The tree, grid and XmlInformation are replaced only when the loaded
                        // library has families. An empty or unreadable file leaves the previous
                        // view shown, even though the configuration paths above were already
                        // switched.
                        if (data != null && data.Family != null && data.Family.Count > 0)
                        {
                            _bidBrowser._treeRows.Clear();
                            _bidBrowser.treeView.Nodes.Clear();
                            _bidBrowser.dataGridView.DataSource = null;

                            XmlInformation = data.XmlInformation;
                            _bidBrowser.RefillData(data.Family);
                            if (AfterSelectBackUp != null)
                            {
                                AfterSelectBackUp.Invoke(sender, e);
                            }
                        }
                        // The running timer is stopped and a new one started, so the button lock
                        // now follows the newly selected name.
                        _compare = string.Empty;
                        if (_timer is not null)
                        {
                            if (_timer.Enabled)
                            {
                                _timer.Enabled = false;
                            }
                        }
                        StartTimer();
                    }
                    catch (Exception)
                    {
                    }

                }
            } // End if
        }

        /// <summary>
        /// Forces the component to show the dialog and store information.
        /// </summary>
        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            // Shows the job information dialog for _xmlInformation and writes the new backup only
            // if the dialog returns true.
            if (FamilyReader.XmlInformationDataFill(ref _xmlInformation, false, Localization.GetString("FormJobStoringInformation"), false))
            {
                SaveAs();
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The Original entry cannot be replaced, so saving it goes through Save As with the
            // information dialog instead. Any other selection is replaced by a freshly timestamped
            // file.
            if (!comboBoxSaved.SelectedItem.ToString().Equals(Localization.GetString("comboBoxItemOriginal")))
            {
                Save();
            }
            else if (FamilyReader.XmlInformationDataFill(ref _xmlInformation, false, "", false))
            {
                SaveAs();
            }

            // The analytics event is sent on every click, including when the dialog is cancelled.
            EvriTra.DataAnalytics.GoogleAnalytics.Ga4Helper.SendSuccessEventToGa("ModifyFamiliesFormSaveClick", "None");
        }

        #endregion

        /// <summary>
        /// Set the selected index to the value provided.
        /// </summary>
        /// <param name="fileNameWithoutExt">Name of the file to be set as active.</param>
        public void SetSelected(string fileNameWithoutExt)
        {
            // Unlike FillComboBoxWithSavedBackUps, this sets _isLoaded back to true afterwards,
            // not to its earlier value.
            _isLoaded = false;
            try
            {
                comboBoxSaved.SelectedItem = fileNameWithoutExt;
            }
            catch
            {

            }

            _isLoaded = true;
        }

        /// <summary>
        /// Intended as the first fill of the list: it adds the Original entry once, then the
        /// backups found in the job directory, then selects Original without loading it.
        /// </summary>
        internal void FillComboBoxWithSavedBackUps()
        {
            // The Original entry is keyed by its localized caption. This is the same text the
            // handlers compare against to tell Original apart from a backup.
            if (!comboBoxSaved.Items.Contains(Localization.GetString("comboBoxItemOriginal")))
            {
                comboBoxSaved.Items.Add(Localization.GetString("comboBoxItemOriginal"));

                if (_fileNamePath == null)
                {
                    _fileNamePath = new Dictionary<string, string>();
                }

                if (!_fileNamePath.ContainsKey(Localization.GetString("comboBoxItemOriginal")))
                {
                    _fileNamePath.Add(Localization.GetString("comboBoxItemOriginal"), _originalFilePath);
                }
            }
            // Adds the job directory's XML backups to _fileNamePath. The loop below then adds to
            // the list only the keys it does not already contain.
            GetExistingFolderAndFiles();

            if (_fileNamePath != null)
            {
                foreach (var i in _fileNamePath)
                {
                    if (!comboBoxSaved.Items.Contains(i.Key))
                    {
                        comboBoxSaved.Items.Add(i.Key);
                    }
                }
            }

            // Keeps the caller's _isLoaded value, so a selection change made while loading stays
            // suppressed and the Original entry is not reloaded here.
            bool loaded = _isLoaded;
            _isLoaded = false;
            comboBoxSaved.SelectedItem = Localization.GetString("comboBoxItemOriginal");
            _isLoaded = loaded;
        }

        /// <summary>
        /// Adds the back-up files found in the job directory.
        /// </summary>
        public void GetExistingFolderAndFiles()
        {
            // Each file found is stored under its name without extension. For example, a file at
            // <job dir>\T.xml becomes the key T, matching the names SaveFamiliesBackUpFile gives
            // new backups.
            List<string> xmlFiles = SavedJobsData.GetAllBackUpFiles(_jobDirectory);

            if (xmlFiles != null && xmlFiles.Count > 0)
            {
                if (_fileNamePath == null)
                {
                    _fileNamePath = new Dictionary<string, string>();
                }

                foreach (var i in xmlFiles)
                {

                    _fileNamePath.Add(Path.GetFileNameWithoutExtension(i), i);
                }
            }
        }

        #region Private Methods

        public void SaveAs(bool saveWithChanges = false)
        {
            // Saving is skipped silently until the browser has a data table and a loaded family
            // library.
            if (_bidBrowser != null && _bidBrowser._dataTable != null && _bidBrowser.UserFamilies != null)
            {
                if (BeforeSaveAs != null)
                {
                    BeforeSaveAs.Invoke(null, null);
                }

                if (saveWithChanges)
                {
                    // With saveWithChanges set, the tree's expand state is stored on the browser
                    // before the snapshot is taken.
                    BidBrowser.TreeStates = TreeViewUtilities.SaveTreeState(BidBrowser.treeView);
                }
                SavingAs = true;
                // The snapshot holds references to the browser's live table and family list.
                // InvokeSaveAsFunction then writes the table's rearrange flags back onto those
                // families.
                TableAndFamilies data = new TableAndFamilies(_bidBrowser._dataTable, _bidBrowser.UserFamilies.Family, _xmlInformation, saveWithChanges);

                InvokeSaveAsFunction(data);
            }
        }

        /// <summary>
        /// Saves automatically without asking for any info.
        /// </summary>
        public void QuickSaveAs()
        {
            // Two arguments select the overload without saveWithChanges, and previousFileName
            // stays empty, so this always adds a new backup rather than replacing one.
            SaveResultInformation savedInformation = SaveFamiliesBackUpFile(_xmlInformation, _bidBrowser.UserFamilies);

            if (savedInformation != null)
            {
                if (_fileNamePath == null)
                {
                    _fileNamePath = new Dictionary<string, string>();
                }
                // A new name is registered only if it is not already present. A second save in the
                // same clock interval yields the same name, so the file is rewritten but the list
                // is not changed.
                if (!_fileNamePath.ContainsKey(savedInformation.fileName))
                {
                    _isLoaded = false;
                    _fileNamePath.Add(savedInformation.fileName, savedInformation.filePath);
                    comboBoxSaved.Items.Add(savedInformation.fileName);

                    // Passing true also saves the selected sort/filter configuration into the new
                    // backup's folder.
                    SaveConfigControllerSelectedFilters(savedInformation.fileName, savedInformation.initialFolder, true);

                    Form frm = FindForm() as FormModifyFamilies;
                    if (frm is not null)
                    {
                        // The title reads "<localized form caption> - JobName.xml/<selected
                        // backup>".
                        frm.Text = this.Text = Localization.GetString("FormModifyFamilies") + " - " + JobName + ".xml/" + comboBoxSaved.SelectedItem.ToString();
                    }

                    textBoxShortDescription.Text = _xmlInformation.ShortDescription;

                    // Selected while _isLoaded is false, so the new backup becomes current without
                    // reloading what is already shown.
                    comboBoxSaved.SelectedItem = savedInformation.fileName;
                    _isLoaded = true;
                }
            }

            // Saving is a flag the owning form sets when a save should be followed by closing it.
            // It is cleared before Close so it does not fire again.
            if (Saving)
            {
                Saving = false;
                Form frm = FindForm() as FormModifyFamilies;
                if (frm is not null)
                {
                    frm.Close();
                }
            }
        }

        /// <summary>
        /// Replaces the selected backup without any dialog or event. With Original selected, it
        /// falls back to QuickSaveAs.
        /// </summary>
        public void QuickSave()
        {
            if (!comboBoxSaved.SelectedItem.ToString().Equals(Localization.GetString("comboBoxItemOriginal")))
            {
                // The selected name is passed along as previousFileName so the old file and
                // configuration can be retired once the new one exists.
                SaveResultInformation savedInformation = SaveFamiliesBackUpFile(_xmlInformation, _bidBrowser.UserFamilies, comboBoxSaved.SelectedItem.ToString());

                if (savedInformation != null)
                {
                    if (_fileNamePath == null)
                    {
                        _fileNamePath = new Dictionary<string, string>();
                    }
                    if (!_fileNamePath.ContainsKey(savedInformation.fileName))
                    {
                        _isLoaded = false;
                        _fileNamePath.Add(savedInformation.fileName, savedInformation.filePath);
                        // The new entry is added before the old one is removed. If the timestamp
                        // is unchanged (ContainsKey true), nothing here runs and the rewritten
                        // file keeps its name.
                        _fileNamePath.Remove(savedInformation.previousFileName);
                        comboBoxSaved.Items.Remove(savedInformation.previousFileName);
                        comboBoxSaved.Items.Add(savedInformation.fileName);
                        comboBoxSaved.SelectedItem = savedInformation.fileName;

                        // The old backup is found by rebuilding its path from the job folder and
                        // its name. A backup stored anywhere else is left on disk.
                        if (InputOutputUtilities.FileExists(Path.Combine(savedInformation.initialFolder, savedInformation.previousFileName + ".xml")))
                        {
                            InputOutputUtilities.DeleteFile(Path.Combine(savedInformation.initialFolder, savedInformation.previousFileName + ".xml"));
                        }

                        // Moves the old backup's parameter and grouping files and its per-backup
                        // folder to the new name.
                        RenameConfigurationControllerFolder(savedInformation.fileName, savedInformation.initialFolder, savedInformation.previousFileName);

                        Form frm = FindForm() as FormModifyFamilies;
                        if (frm is not null)
                        {
                            frm.Text = this.Text = Localization.GetString("FormModifyFamilies") + " - " + JobName + ".xml/" + comboBoxSaved.SelectedItem.ToString();
                        }

                        _isLoaded = true;
                    }
                }
            }
            else
            {
                QuickSaveAs();
            }
        }

        /// <summary>
        /// Replaces the selected backup. InvokeSaveFunction writes a new timestamped file and then
        /// deletes the one whose name is recorded here.
        /// </summary>
        public void Save(bool saveWithChanges = false)
        {
            if (_bidBrowser != null && _bidBrowser._dataTable != null && _bidBrowser.UserFamilies != null)
            {
                if (BeforeSaveAs != null)
                {
                    BeforeSaveAs.Invoke(null, null);
                }

                var data = new TableAndFamilies(_bidBrowser._dataTable, _bidBrowser.UserFamilies.Family, _xmlInformation, saveWithChanges);
                // Despite its name, currentFileDate carries the selected backup's name, which
                // later becomes previousFileName.
                data.currentFileDate = comboBoxSaved.SelectedItem.ToString();
                InvokeSaveFunction(data);
            }
        }

        /// <summary>
        /// Here true means disable: DisableControl(true) turns Save and Save As off, and false
        /// turns them on.
        /// </summary>
        public void DisableControl(bool status)
        {
            buttonSave.Enabled = !status;
            buttonSaveAs.Enabled = !status;
        }
        #endregion

        #region Button Events

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // The Original entry cannot be deleted. Without a selection, the click does nothing.
            if (comboBoxSaved.SelectedItem != null && !comboBoxSaved.SelectedItem.ToString().Equals(Localization.GetString("comboBoxItemOriginal")))
            {
                var inputValue = _fileNamePath[comboBoxSaved.SelectedItem.ToString()];
                try
                {
                    // Deletes by the backup's full path. Switching back to Original afterwards
                    // runs the selection handler, which reloads the original library.
                    SavedJobsData.DeleteAllByFileName(inputValue);
                    comboBoxSaved.SelectedItem = Localization.GetString("comboBoxItemOriginal");
                }
                catch (Exception)
                {

                }
                // Removed from the list by its file name without extension, the same key form the
                // list uses. This runs even if the deletion threw.
                comboBoxSaved.Items.Remove(Path.GetFileNameWithoutExtension(inputValue));
            }
        }

        private void buttonShowEdit_Click(object sender, EventArgs e)
        {
            // Opens the information dialog in edit mode with a save caption. On confirmation, the
            // whole in-memory library is written back over the selected entry's own path without
            // creating a new timestamp.
            if (FamilyReader.XmlInformationDataFill(ref _xmlInformation, true, Localization.GetString("FormJobStoringInformation"), false, Localization.GetString("buttonSave")))
            {
                try
                {
                    _bidBrowser.UserFamilies.XmlInformation = _xmlInformation;
                    // When Original is selected, this overwrites the file at _originalFilePath.
                    ApplicationData.SerializeXmlWithPath(_bidBrowser.UserFamilies, _fileNamePath[comboBoxSaved.SelectedItem.ToString()]);
                    textBoxShortDescription.Text = _xmlInformation.ShortDescription;
                }
                catch (Exception)
                {

                }
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Shared by Save: writes the snapshot under a new timestamp, then swaps it in for the
        /// backup named in currentFileDate, moving that backup's configuration with it.
        /// </summary>
        private void InvokeSaveFunction(TableAndFamilies data)
        {
            #region Progress bar

            // Shows an indeterminate (marquee) progress indicator while the file is written. It is
            // hidden again at the end of this method.
            Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
            Progress.ProgressMargue();

            #endregion Progress bar

            Families familiesBackUp = new Families();

            familiesBackUp.Family = data.families;

            Thread.Sleep(1);

            // Uses the overload that records saveWithChanges and passes the replaced backup's name
            // through as previousFileName.
            SaveResultInformation savedInformation = SaveFamiliesBackUpFile(data.xmlInformation, familiesBackUp, data.saveWithChanges, data.currentFileDate);

            #region update list

            if (savedInformation != null)
            {
                if (_fileNamePath == null)
                {
                    _fileNamePath = new Dictionary<string, string>();
                }

                // If the clock still gives the old name, ContainsKey is true and the swap is
                // skipped. The rewritten file then simply keeps the same name.
                if (!_fileNamePath.ContainsKey(savedInformation.fileName))
                {
                    _isLoaded = false;

                    _fileNamePath.Add(savedInformation.fileName, savedInformation.filePath);
                    _fileNamePath.Remove(savedInformation.previousFileName);
                    comboBoxSaved.Items.Remove(savedInformation.previousFileName);
                    comboBoxSaved.Items.Add(savedInformation.fileName);
                    // The selection changes while _isLoaded is false, so the browser keeps the
                    // data it already shows. Unlike InvokeSaveAsFunction, no timer is started
                    // here.
                    comboBoxSaved.SelectedItem = savedInformation.fileName;

                    if (InputOutputUtilities.FileExists(Path.Combine(savedInformation.initialFolder, savedInformation.previousFileName + ".xml")))
                    {
                        InputOutputUtilities.DeleteFile(Path.Combine(savedInformation.initialFolder, savedInformation.previousFileName + ".xml"));
                    }

                    RenameConfigurationControllerFolder(savedInformation.fileName, savedInformation.initialFolder, savedInformation.previousFileName);


                    Form frm = FindForm() as FormModifyFamilies;
                    if (frm is not null)
                    {
                        frm.Text = this.Text = Localization.GetString("FormModifyFamilies") + " - " + JobName + ".xml/" + comboBoxSaved.SelectedItem.ToString();
                    }

                    _isLoaded = true;
                }
            }

            if (AfterSaveAs != null)
            {
                AfterSaveAs.Invoke(null, null);
            }
            #endregion update list


            if (Progress.IsShown)
            {
                Progress.Hide();
            }
        }

        /// <summary>
        /// Moves a backup's configuration from previousFileName to fileName. For example, for A to
        /// B, Prefix__sp + "A.xml" becomes Prefix__sp + "B.xml", and the sibling folder &lt;job
        /// dir&gt;\A becomes &lt;job dir&gt;\B.
        /// </summary>
        private void RenameConfigurationControllerFolder(string fileName, string initialFolder, string previousFileName)
        {
            try
            {

                // The old paths are resolved from the current shared file names before those names
                // are overwritten, so this must run before the assignments below.
                string oldSPPath = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName);
                string oldSGPath = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName);

                SB_CommonControlers.selectedParametersFileName = SBGlobalConstants.Prefix__sp + fileName + ".xml";
                SB_CommonControlers.groupingFileName = SBGlobalConstants.Prefix__sg + fileName + ".xml";

                string newSPPath = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName);
                string newSGPath = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName);

                // Only files that exist are moved. A move that throws, for example because the
                // target already exists, stops the remaining moves, while the rest of the method
                // still runs.
                try
                {
                    if (InputOutputUtilities.FileExists(oldSPPath))
                    {
                        File.Move(oldSPPath, newSPPath);
                    }

                    if (InputOutputUtilities.FileExists(oldSGPath))
                    {
                        File.Move(oldSGPath, newSGPath);
                    }
                }
                catch
                {
                }

                // Points the shared configuration folders at the new name, in the same
                // TopFolder\<name>\... form the selection handler uses.
                SBGlobalConstants.Folder_CurrentMultiConfig = TopFolder + "\\" + fileName + "\\" + SBGlobalConstants.Folder_MultiConfig;
                SBGlobalConstants.Folder_CurrentSortFilter = TopFolder + "\\" + fileName + "\\" + SBGlobalConstants.Folder_SortFilter;

                // The sort/filter controller is pointed at the new subfolder as well, so its later
                // reads and writes go there.
                _configController.SortFilterController.AppSubFolder = SBGlobalConstants.Folder_CurrentSortFilter;

                // The backup's own folder beside its XML file is renamed only if it exists. A
                // failed move is ignored.
                string curDir = Path.Combine(initialFolder, previousFileName);

                if (Directory.Exists(curDir))
                {
                    try
                    {
                        string trgDir = Path.Combine(initialFolder, fileName);
                        Directory.Move(curDir, trgDir);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared by SaveAs: copies the table's rearrange flags onto the families, writes a new
        /// timestamped backup, adds it to the list and copies the current configuration to it.
        /// </summary>
        private void InvokeSaveAsFunction(TableAndFamilies data)
        {
            #region Progress bar

            Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
            Progress.ProgressMargue();

            #endregion Progress bar


            Families familiesBackUp = new Families();

            // Column indexes of the rearrange flag and the full path. A value of -1 means the
            // table has no such column, and then no flags are copied.
            int conv = -1;
            int clPathId = -1;
            for (int i = 0; i < data.dt.Columns.Count; i++)
            {
                if (data.dt.Columns[i].ColumnName == SBGlobalConstants.ColumnName_RearrangeParams)
                {
                    conv = i;
                }
                if (data.dt.Columns[i].ColumnName == SBGlobalConstants.ColumnName_FullPath)
                {
                    clPathId = i;
                }
                // The search stops as soon as both columns are found. For example, with the
                // columns at 2 and 5, the loop ends at i = 5.
                if (clPathId != -1 && conv != -1)
                {
                    break;
                }
            }

            if (conv != -1 && clPathId != -1)
            {
                for (int i = 0; i < data.dt.Rows.Count; i++)
                {
                    // The rearrange column is cast straight to bool, so each row must hold a bool
                    // there.
                    var check = (bool)(data.dt.Rows[i]).ItemArray[conv];

                    data.families.FirstOrDefault(x => (object)x.Path == data.dt.Rows[i].ItemArray[clPathId]).ParametersOrdered = check;
                }
            }
            familiesBackUp.Family = data.families;

            Thread.Sleep(1);

            SaveResultInformation savedInformation = SaveFamiliesBackUpFile(data.xmlInformation, familiesBackUp, data.saveWithChanges);

            #region update list

            if (savedInformation != null)
            {
                if (_fileNamePath == null)
                {
                    _fileNamePath = new Dictionary<string, string>();
                }

                if (!_fileNamePath.ContainsKey(savedInformation.fileName))
                {
                    // With saveWithChanges false, the new backup is selected quietly. With true,
                    // _isLoaded is left unchanged, so the selection made below reloads the browser
                    // from the new file.
                    if (!savedInformation.saveWithChanges)
                    {
                        _isLoaded = false;
                    }
                    _fileNamePath.Add(savedInformation.fileName, savedInformation.filePath);
                    comboBoxSaved.Items.Add(savedInformation.fileName);
                    if (!savedInformation.saveWithChanges)
                    {
                        comboBoxSaved.SelectedItem = savedInformation.fileName;
                    }

                    // Passing false copies the configuration files, but saves the sort/filter
                    // configuration only if the temporary selected-parameters file exists.
                    SaveConfigControllerSelectedFilters(savedInformation.fileName, savedInformation.initialFolder, false);

                    Form frm = FindForm() as FormModifyFamilies;
                    if (frm is not null)
                    {
                        // The title uses the current selection. With saveWithChanges set, this is
                        // still the previous backup, because the new one is selected only
                        // afterwards.
                        frm.Text = this.Text = Localization.GetString("FormModifyFamilies") + " - " + JobName + ".xml/" + comboBoxSaved.SelectedItem.ToString();
                    }

                    textBoxShortDescription.Text = _xmlInformation.ShortDescription;

                    if (!savedInformation.saveWithChanges)
                    {
                        _isLoaded = true;
                    }

                    if (savedInformation.saveWithChanges)
                    {
                        comboBoxSaved.SelectedItem = savedInformation.fileName;
                    }
                }
            }

            if (AfterSaveAs != null)
            {
                AfterSaveAs.Invoke(null, null);
            }
            #endregion update list
            if (Saving)
            {
                Saving = false;
                Form frm = FindForm() as FormModifyFamilies;
                if (frm is not null)
                {
                    frm.Close();
                }
            }

            if (Progress.IsShown)
            {
                Progress.Hide();
            }
            // Locks Save and Save As until the clock moves past the name just written, so the next
            // save gets a different file name.
            StartTimer();
        }

        /// <summary>
        /// Backup names and the tick's comparison both come from the same timestamp function, so
        /// the lock is released as soon as a save would produce a new name.
        /// </summary>
        private void StartTimer()
        {
            if (comboBoxSaved.SelectedItem is not null)
            {
                _compare = comboBoxSaved.SelectedItem.ToString();
            }
            // A new WinForms timer with the default 100 ms interval, ticking on the UI thread.
            _timer = new System.Windows.Forms.Timer();
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Enabled = true;
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // If the timestamp differs from _compare, the timer is stopped and disposed and the
            // buttons are enabled. Otherwise the buttons stay disabled and the timer keeps
            // ticking.
            if (!Functions.GetTimestampWithHoursAndMinutesS(DateTime.Now, true).Equals(_compare))
            {
                _timer.Enabled = false;
                _timer.Dispose();
                DisableControl(false);
            }
            else
            {
                DisableControl(true);
            }
        }

        /// <summary>
        /// Copies each family into familiesBackUp while reporting progress. Each type's parameters
        /// are replaced with the current values stored in the matching table row.
        /// </summary>
        private static void RefillFamiliesWithNewData(BackgroundWorker worker, TableAndFamilies data, Families familiesBackUp, double count)
        {
            for (int i = 0; i < count; i++)
            {
                // Report status to the BackgroundWorker with Ratio.
                int ratio = (int)(((double)(i + 1) / count) * 100);
                // For example, with count 4, the reported values are 25, 50, 75 and 100.
                worker.ReportProgress(ratio);

                // Get current AGA element.
                oFamily element = data.families[i];

                #region check for unsaved changes.

                try
                {
                    if (element is not null && element.Types is not null && element.Types.Count > 0)
                    {
                        foreach (oType type in element.Types)
                        {
                            for (int j = 0; j < data.dt.Rows.Count; j++)
                            {
                                // A row matches only when its type name, family name and full path
                                // all equal those of this type and family.
                                if (data.dt.Rows[j][SBGlobalConstants.ColumnName_TypeName].Equals(type.Name) &&
                                    data.dt.Rows[j][SBGlobalConstants.ColumnName_FamilyName].Equals(element.FamilyName) &&
                                    data.dt.Rows[j][SBGlobalConstants.ColumnName_FullPath].Equals(element.Path))
                                {
                                    // found
                                    try
                                    {
                                        // The stored type info's current parameters become the
                                        // type's parameters. A row without valid type info is
                                        // skipped.
                                        FamilyTypeInfo typeInfo = (FamilyTypeInfo)data.dt.Rows[j][SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo];
                                        type.Parameters = typeInfo.typeParamsCurrent;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }

                #endregion check for unsaved changes.

                // add restructured element to the new Families.
                familiesBackUp.Family.Add(element);

                // delay this process in a millisecond.
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Moves the shared configuration onto a newly saved backup named p. It repoints the
        /// folders and file names, copies the multi-config folder and the parameter and grouping
        /// files, and can save the selected sort/filter configuration there.
        /// </summary>
        private void SaveConfigControllerSelectedFilters(string p, string folder, bool saveConfigurations = false)
        {
            if (_configController is not null)
            {
                string newOne = p;

                if (!string.IsNullOrEmpty(newOne))
                {
                    // Resolved before the shared folder is repointed, so it still names the folder
                    // of the backup that was current.
                    string oldMultiConfig = ApplicationData.GetFileName(SBGlobalConstants.Folder_CurrentMultiConfig);

                    SBGlobalConstants.Folder_CurrentMultiConfig = TopFolder + "\\" + newOne + "\\" + SBGlobalConstants.Folder_MultiConfig;
                    SBGlobalConstants.Folder_CurrentSortFilter = TopFolder + "\\" + newOne + "\\" + SBGlobalConstants.Folder_SortFilter;

                    _configController.SortFilterController.AppSubFolder = SBGlobalConstants.Folder_CurrentSortFilter;

                    // Copies the multi-config folder as it was into the new backup's folder, if
                    // that folder exists.
                    if (Directory.Exists(oldMultiConfig))
                    {
                        string newMultiConfig = ApplicationData.GetFileName(SBGlobalConstants.Folder_CurrentMultiConfig);
                        Computer computer = new Computer();
                        computer.FileSystem.CopyDirectory(oldMultiConfig, newMultiConfig);
                    }

                    // The temporary selected-parameters file takes precedence. The current
                    // backup's own parameter file is used only when no temporary file exists.
                    string oldSPPath = ApplicationData.GetFileName(SBGlobalConstants.File_SelectedParametersTMP);
                    string oldLastSP = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName);
                    string oldLastSG = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName);

                    SB_CommonControlers.selectedParametersFileName = SBGlobalConstants.Prefix__sp + newOne + ".xml";
                    SB_CommonControlers.groupingFileName = SBGlobalConstants.Prefix__sg + newOne + ".xml";

                    string newSPPath = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName);
                    string newSGPath = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName);

                    // File.Copy is called without overwrite, so an existing target throws. This
                    // catch then skips the remaining copies and the configuration save.
                    try
                    {
                        if (InputOutputUtilities.FileExists(oldSPPath))
                        {
                            File.Copy(oldSPPath, newSPPath);
                        }
                        else if (InputOutputUtilities.FileExists(oldLastSP))
                        {
                            File.Copy(oldLastSP, newSPPath);
                        }

                        // Save sorter/filter config mngr.
                        if (InputOutputUtilities.FileExists(oldLastSG))
                        {
                            File.Copy(oldLastSG, newSGPath);
                            // When the configuration list still shows the "please select"
                            // placeholder, its configuration name is deleted after the grouping
                            // file is copied.
                            if (_configController.ComboBoxSavedConfiguration.SelectedItem is not null)
                                if (_configController.ComboBoxSavedConfiguration.Text.Equals(Localization.GetString("globalCaptionPleaseSelectConfiguration")))
                                {
                                    _configController.DeleteConfigurationName();
                                }
                        }

                        // Because | binds tighter than &&, this reads (temporary file exists |
                        // saveConfigurations) && controller not null.
                        if (InputOutputUtilities.FileExists(oldSPPath) | saveConfigurations && _configController is not null)
                        {
                            try
                            {
                                DataRowView dr = _configController.ComboBoxSavedConfiguration.SelectedItem as DataRowView;
                                if (dr is not null)
                                {
                                    string nm = dr[_configController.ComboBoxSavedConfiguration.DisplayMember].ToString();
                                    // A configuration is saved only when a real row is selected
                                    // and the text is not the placeholder.
                                    if (!_configController.ComboBoxSavedConfiguration.Text.Equals(Localization.GetString("globalCaptionPleaseSelectConfiguration")))
                                    {
                                        _configController.SaveClick();
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch { }

                    // The temporary parameter file is removed once it has been used, so the next
                    // save falls back to the backup's own file.
                    if (InputOutputUtilities.FileExists(oldSPPath))
                    {
                        InputOutputUtilities.DeleteFile(oldSPPath);
                    }
                }
            }
        }

        /// <summary>
        /// Writes familiesBackUp, with xmlInformation attached, to &lt;job
        /// dir&gt;\&lt;timestamp&gt;.xml. It returns null after showing the error if serialization
        /// fails, and otherwise describes the new file.
        /// </summary>
        private SaveResultInformation SaveFamiliesBackUpFile(XmlInformation xmlInformation, Families familiesBackUp, bool saveWithChanges, string currentFileDate = "")
        {
            familiesBackUp.XmlInformation = xmlInformation;

            #region save

            // file name
            string saveAsName = Functions.GetTimestampWithHoursAndMinutesS(DateTime.Now, true) + ".xml";
            // The job directory is created if missing. Saving again within the same timestamp
            // writes to the same path.
            string initialPath = Path.Combine(_jobDirectory, saveAsName);
            if (!Directory.Exists(_jobDirectory))
            {
                Directory.CreateDirectory(_jobDirectory);
            }

            try
            {
                ApplicationData.SerializeXmlWithPath(familiesBackUp, initialPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            #endregion save
            // fileName drops the ".xml" so it matches list keys, and previousFileName passes
            // currentFileDate through, which is empty for Save As.
            return new SaveResultInformation() { fileName = saveAsName.Replace(".xml", ""), filePath = initialPath, folder = OpendFileNameWithoutExtension, initialFolder = _jobDirectory, savedFamilies = familiesBackUp, previousFileName = currentFileDate, saveWithChanges = saveWithChanges };
        }

        /// <summary>
        /// Same as the overload above, except that the result's saveWithChanges stays false.
        /// </summary>
        private SaveResultInformation SaveFamiliesBackUpFile(XmlInformation xmlInformation, Families familiesBackUp, string currentFileDate = "")
        {
            familiesBackUp.XmlInformation = xmlInformation;

            #region save

            // file name
            string saveAsName = Functions.GetTimestampWithHoursAndMinutesS(DateTime.Now, true) + ".xml";
            string initialPath = Path.Combine(_jobDirectory, saveAsName);
            if (!Directory.Exists(_jobDirectory))
            {
                Directory.CreateDirectory(_jobDirectory);
            }

            try
            {
                ApplicationData.SerializeXmlWithPath(familiesBackUp, initialPath);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
            #endregion save
            return new SaveResultInformation() { fileName = saveAsName.Replace(".xml", ""), filePath = initialPath, folder = OpendFileNameWithoutExtension, initialFolder = _jobDirectory, savedFamilies = familiesBackUp, previousFileName = currentFileDate };
        }


        #endregion Helpers

        #region Structs

        /// <summary>
        /// Snapshot handed from SaveAs and Save to the helpers: the browser table, its families,
        /// the job information, whether tree state was kept, and the name of the backup being
        /// replaced.
        /// </summary>
        public class TableAndFamilies
        {
            public DataTable dt;
            public List<oFamily> families;
            public XmlInformation xmlInformation;
            public bool saveWithChanges;
            /// <summary>
            /// Empty for Save As. Save sets it to the selected backup's name, which
            /// SaveFamiliesBackUpFile then returns as previousFileName.
            /// </summary>
            public string currentFileDate = string.Empty;

            public TableAndFamilies()
            {
            }

            public TableAndFamilies(DataTable dt, List<oFamily> families, XmlInformation xmlInformation, bool saveWithChanges)
            {
                this.dt = dt;
                this.families = families;
                this.xmlInformation = xmlInformation;
                this.saveWithChanges = saveWithChanges;
            }
        }

        /// <summary>
        /// Result of a successful backup write, describing the new file and the replaced one. The
        /// save paths use it to update the list, file names and folders.
        /// </summary>
        public class SaveResultInformation
        {
            public string folder;
            public string initialFolder;
            public string filePath;
            /// <summary>
            /// Timestamp name without extension, used as the list key.
            /// </summary>
            public string fileName;
            public Families savedFamilies;
            /// <summary>
            /// Name of the backup being replaced. It is empty unless a Save or QuickSave passed the
            /// current selection.
            /// </summary>
            public string previousFileName;
            public bool saveWithChanges;
            public SaveResultInformation()
            {
            }

            public SaveResultInformation(string folder, string initialFolder, string filePath, string fileName, Families savedFamilies, bool saveWithChanges)
            {
                this.folder = folder;
                this.initialFolder = initialFolder;
                this.filePath = filePath;
                this.fileName = fileName;
                this.savedFamilies = savedFamilies;
                this.saveWithChanges = saveWithChanges;
            }
        }

        #endregion Structs
    }
}
