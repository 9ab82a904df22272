/*
 * Manages named saved configurations for a browser view through a row of WinForms controls: a
 * drop-down of saved setups plus Save As, Save, Rename and Delete buttons. Each setup is a pair of
 * XML files in a configuration folder, one named with the Prefix_sp_ value (the one the drop-down
 * lists) and one with Prefix_sg_, plus optional sort/filter data written through
 * SortFilterController. Saving copies the browser's current working files to the named pair, and
 * opening copies a named pair back over the working files and asks the browser to refresh.
 * Initialize must run before InvokeConfiguration, which fills the list and opens the selection.
 * The _isLoaded flag keeps selection changes made by the code itself from reopening a setup.
 */
using Ac.Mui;
using EvriTra.Revit.Extentions.Common;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.Extentions.Common.Controls.DataSerializations;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Utilities;
using System;
using System.Data;
using System.Windows.Forms;
using ApplicationData = EvriTra.Utilities.AppDomainUtils.ApplicationData;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    /// <summary>
    /// Keeps little state of its own beyond the last-read ElementFilterSelected; the files on disk
    /// and the combo box's bound DataView are what Save, Rename and Delete keep in step.
    /// </summary>
    public class ConfigController
    {
        /// <summary>
        /// Browser whose working files and refresh methods every open goes through; set only by the
        /// constructor and passed by ref to SetSortAndFilter.
        /// </summary>
        private SB_BidBrowser2 _bidBrowser;
        private string _configurationFolder = SBGlobalConstants.Folder_CurrentMultiConfig;
        /// <summary>
        /// Filled by GetSavedConfigurations and read by OpenConfiguration1; while it is still
        /// empty, Path.Combine returns the bare file name, so the list must be built before a named
        /// setup is opened.
        /// </summary>
        private string _folder = string.Empty;
        /// <summary>
        /// Gates the selection handler: false until InvokeConfiguration finishes, and cleared
        /// around selection changes the code makes itself so they don't reload a setup.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Last configuration read back from the working grouping file; its ConfigurationName is
        /// what SetSavedConfigurationItem matches against the list rows.
        /// </summary>
        private ElementFilterSelected _elementFilterSelected;
       

         private string _originalFilePath = string.Empty;
        /// <summary>
        /// Read only inside Initialize, so this flag and GroupBoxHeaderText must be set before that
        /// call to have any effect.
        /// </summary>
        public bool InsertIntoGroupBox;
        public string GroupBoxHeaderText = "Configuration";
        private GroupBox _groupBoxController;
        private TableLayoutPanel _tableLayoutPanelController;
        private TableLayoutPanel _tableLayoutPanelConfigurationControls;
        private ComboBox _comboBoxSavedConfiguration;
        private Button _buttonSaveAs;
        private Button _buttonSave;
        private Button _buttonRename;
        private Button _buttonDelete;
        /// <summary>
        /// Optional; when null, the sort/filter side of save, rename, delete and open is skipped
        /// and only the two XML files are handled.
        /// </summary>
        public SB_SortFilterContr SortFilterController;

        public ElementFilterSelected ElementFilterSelected
        {
            get { return _elementFilterSelected; }
            set { _elementFilterSelected = value; }
        }

        public SB_BidBrowser2 BidBrowser
        {
            get { return _bidBrowser; }
        }

        public string ConfigurationFolder
        {
            set
            {
                // A null value is ignored and the previous folder is kept.
                if (value != null)
                {
                    _configurationFolder = value;
                }

            }
        }

        public Button ButtonSaveAs
        {
            get { return _buttonSaveAs; }
            set { _buttonSaveAs = value; }
        }

        public ComboBox ComboBoxSavedConfiguration
        {
            get { return _comboBoxSavedConfiguration; }
            set { _comboBoxSavedConfiguration = value; }
        }

        public TableLayoutPanel TableLayoutPanelController
        {
            get { return _tableLayoutPanelController; }
        }

        public string OriginalFilePath
        {
            get
            {
                return _originalFilePath;
            }
            set
            {
                _originalFilePath = value;
            }
        }



        public ConfigController(SB_BidBrowser2 bidBrowser)
        {
            _bidBrowser = bidBrowser;
        }

        /// <summary>
        /// Builds the configuration row and places it in tablePanel. A null panel returns before
        /// any control is created, so Initialize must succeed with a real panel before
        /// InvokeConfiguration or any other method that touches the combo box. All five controls
        /// start disabled, and only Save, Rename and Delete are switched on later by
        /// SetConfigurationControls.
        /// </summary>
        public void Initialize(TableLayoutPanel tablePanel, int row, int column)
        {
            if (tablePanel == null)
                return;

            this._tableLayoutPanelController = new TableLayoutPanel();
            this._tableLayoutPanelConfigurationControls = new TableLayoutPanel();
            this._comboBoxSavedConfiguration = new ComboBox();
            this._buttonSaveAs = new Button();
            this._buttonSave = new Button();
            this._buttonRename = new Button();
            this._buttonDelete = new Button();

            // 
            // tableLayoutPanelController
            // 
            this._tableLayoutPanelController.Anchor = AnchorStyles.Left;
            this._tableLayoutPanelController.AutoSize = true;
            this._tableLayoutPanelController.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanelController.Padding = new Padding(0);
            this._tableLayoutPanelController.Margin = new Padding(0, 0, 0, 4);
            // Two columns are declared but only cell (0,0) is filled, with either the inner table
            // or the group box.
            this._tableLayoutPanelController.ColumnCount = 2;
            this._tableLayoutPanelController.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanelController.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanelController.Location = new System.Drawing.Point(3, 3);
            this._tableLayoutPanelController.Name = "tableLayoutPanelController";
            this._tableLayoutPanelController.RowCount = 1;
            this._tableLayoutPanelController.RowStyles.Add(new RowStyle());
            this._tableLayoutPanelController.Size = new System.Drawing.Size(172, 29);
            this._tableLayoutPanelController.TabIndex = 2;

            // 
            // tableLayoutPanelConfigurationControls
            // 
            this._tableLayoutPanelConfigurationControls.Anchor = AnchorStyles.Left;
            this._tableLayoutPanelConfigurationControls.AutoSize = true;
            this._tableLayoutPanelConfigurationControls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanelConfigurationControls.Padding = new Padding(0);
            this._tableLayoutPanelConfigurationControls.Margin = new Padding(0);
            // Five auto-sized columns, one per control, in the order combo box, Save As, Save,
            // Rename, Delete.
            this._tableLayoutPanelConfigurationControls.ColumnCount = 5;
            this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanelConfigurationControls.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanelConfigurationControls.Controls.Add(this._comboBoxSavedConfiguration, 0, 0);
            this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonSaveAs, 1, 0);
            this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonSave, 2, 0);
            this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonRename, 3, 0);
            this._tableLayoutPanelConfigurationControls.Controls.Add(this._buttonDelete, 4, 0);
            this._tableLayoutPanelConfigurationControls.Location = new System.Drawing.Point(3, 3);
            this._tableLayoutPanelConfigurationControls.Name = "tableLayoutPanelConfigurationControls";
            this._tableLayoutPanelConfigurationControls.RowCount = 1;
            this._tableLayoutPanelConfigurationControls.RowStyles.Add(new RowStyle());
            this._tableLayoutPanelConfigurationControls.Size = new System.Drawing.Size(172, 29);
            this._tableLayoutPanelConfigurationControls.TabIndex = 2;

            // Exactly one of the two branches runs. Without a group box the inner table sits
            // directly in the outer table; with one, the table is docked inside the box and the
            // box takes the outer cell.
            if (!InsertIntoGroupBox)
            {
                this._tableLayoutPanelController.Controls.Add(this._tableLayoutPanelConfigurationControls, 0, 0);
            }

            if (InsertIntoGroupBox)
            {
                this._tableLayoutPanelConfigurationControls.Dock = DockStyle.Fill;

                this._groupBoxController = new System.Windows.Forms.GroupBox();
                this._tableLayoutPanelController.Controls.Add(this._groupBoxController, 0, 0);

                this._groupBoxController.AutoSize = true;
                this._groupBoxController.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                this._groupBoxController.Controls.Add(this._tableLayoutPanelConfigurationControls);
                this._groupBoxController.Dock = System.Windows.Forms.DockStyle.Fill;
                this._groupBoxController.Location = new System.Drawing.Point(0, 0);
                this._groupBoxController.Name = "groupBoxController";
                this._groupBoxController.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
                this._groupBoxController.Size = new System.Drawing.Size(311, 45);
                this._groupBoxController.TabIndex = 1;
                this._groupBoxController.TabStop = false;
                // The header text is copied once here, so changing GroupBoxHeaderText later does
                // not change an existing box.
                this._groupBoxController.Text = GroupBoxHeaderText;
            }

            // comboBoxSavedConfiguration

            this._comboBoxSavedConfiguration.Dock = DockStyle.Fill;
            this._comboBoxSavedConfiguration.FormattingEnabled = true;
            this._comboBoxSavedConfiguration.Location = new System.Drawing.Point(3, 4);
            this._comboBoxSavedConfiguration.Name = "comboBoxSavedConfiguration";
            this._comboBoxSavedConfiguration.Size = new System.Drawing.Size(171, 23);
            this._comboBoxSavedConfiguration.TabIndex = 0;
            this._comboBoxSavedConfiguration.Anchor = AnchorStyles.Left;
            // DropDownList forbids typed entries, so Text always shows a listed name; DeleteClick
            // relies on Text to find the files.
            this._comboBoxSavedConfiguration.DropDownStyle = ComboBoxStyle.DropDownList;
            // Attached before any data source exists; events raised while the list is first bound
            // are ignored because _isLoaded is still false.
            this._comboBoxSavedConfiguration.SelectedIndexChanged += new EventHandler(this.comboBoxSavedConfiguration_SelectedIndexChanged);
            this._comboBoxSavedConfiguration.Enabled = false;

            // buttonSaveAs

            this._buttonSaveAs.Anchor = AnchorStyles.Left;
            this._buttonSaveAs.Location = new System.Drawing.Point(170, 3);
            this._buttonSaveAs.Name = "buttonSaveAs";
            this._buttonSaveAs.Size = new System.Drawing.Size(80, 23);
            this._buttonSaveAs.MinimumSize = new System.Drawing.Size(80, 23);
            this._buttonSaveAs.TabIndex = 0;
            // The localized button labels also become the titles of the name dialogs opened by
            // Save As and Rename.
            this._buttonSaveAs.Text = Localization.GetString("buttonSaveAs");
            this._buttonSaveAs.UseVisualStyleBackColor = true;
            this._buttonSaveAs.AutoSize = true;
            this._buttonSaveAs.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._buttonSaveAs.Click += new EventHandler(this.buttonSaveAs_Click);
            this._buttonSaveAs.Enabled = false;
            // buttonSave

            this._buttonSave.Anchor = AnchorStyles.Left;
            this._buttonSave.Location = new System.Drawing.Point(251, 3);
            this._buttonSave.Name = "buttonSave";
            this._buttonSave.Size = new System.Drawing.Size(80, 23);
            this._buttonSave.MinimumSize = new System.Drawing.Size(80, 23);
            this._buttonSave.TabIndex = 0;
            this._buttonSave.Text = Localization.GetString("buttonSave");
            this._buttonSave.UseVisualStyleBackColor = true;
            this._buttonSave.AutoSize = true;
            this._buttonSave.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._buttonSave.Click += new EventHandler(this.buttonSave_Click);
            this._buttonSave.Enabled = false;
            // buttonRename

            this._buttonRename.Anchor = AnchorStyles.Left;
            this._buttonRename.Location = new System.Drawing.Point(332, 3);
            this._buttonRename.Name = "buttonRename";
            this._buttonRename.Size = new System.Drawing.Size(80, 23);
            this._buttonRename.MinimumSize = new System.Drawing.Size(80, 23);
            this._buttonRename.TabIndex = 0;
            this._buttonRename.Text = Localization.GetString("buttonRename");
            this._buttonRename.UseVisualStyleBackColor = true;
            this._buttonRename.AutoSize = true;
            this._buttonRename.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._buttonRename.Click += new EventHandler(this.buttonRename_Click);
            this._buttonRename.Enabled = false;
            // buttonDelete

            this._buttonDelete.Anchor = AnchorStyles.Left;
            this._buttonDelete.Location = new System.Drawing.Point(413, 3);
            this._buttonDelete.Name = "buttonDelete";
            this._buttonDelete.Size = new System.Drawing.Size(80, 23);
            this._buttonDelete.MinimumSize = new System.Drawing.Size(80, 23);
            this._buttonDelete.TabIndex = 0;
            this._buttonDelete.Text = Localization.GetString("buttonDelete");
            this._buttonDelete.UseVisualStyleBackColor = true;
            this._buttonDelete.AutoSize = true;
            this._buttonDelete.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._buttonDelete.Click += new EventHandler(this._buttonDelete_Click);
            this._buttonDelete.Enabled = false;



            // The whole controller table goes into the caller's panel at the cell given by the
            // last two arguments.
            tablePanel.Controls.Add(this._tableLayoutPanelController, row, column);

        }

        /// <summary>
        /// Order matters here. The grouping file is read first so that SetSavedConfiguration can
        /// select the setup whose name it holds; with setSaved false, the current list and
        /// selection are kept. _isLoaded becomes true only after the list is filled, so building it
        /// never triggers a reload, and OpenConfiguration then loads whatever ended up selected.
        /// </summary>
        public void InvokeConfiguration(bool setSaved = true)
        {
            _elementFilterSelected = ApplicationData.DeserializeXml(typeof(ElementFilterSelected), SB_CommonControlers.groupingFileName) as ElementFilterSelected;
            if (setSaved)
                SetSavedConfiguration(true);
            SetConfigurationControls();
            _isLoaded = true;

            if (SortFilterController != null)
            {
                _bidBrowser.SetRowFilterEvent += SortFilterController.SetRowFilter;
            }

            OpenConfiguration();
        }



        /// <summary>
        /// Loads the selected setup. A named row is opened from its file pair. A row with an empty
        /// value, such as the prompt row, loads the default files when its IsDefault cell is true
        /// and otherwise reinitializes the browser with its current table and controller, as does
        /// having no row selected.
        /// </summary>
        public void OpenConfiguration()
        {
            // While ValueMember is not yet set, SelectedValue returns the bound DataRowView itself
            // rather than a name, so nothing is opened.
            if (_comboBoxSavedConfiguration.SelectedValue is DataRowView)
            {
                return;
            }

            // The prompt row stores null in its value column, which the DataTable holds as DBNull;
            // DBNull.ToString() is an empty string, so that row takes the else branch.
            if (!String.IsNullOrEmpty(_comboBoxSavedConfiguration.SelectedValue.ToString()))
            {
                OpenConfiguration1(_comboBoxSavedConfiguration.SelectedValue.ToString());
            }
            else
            {
                DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (drv != null)
                {
                    if (DataSetUtilities.GetValueBool(drv.Row, SBGlobalConstants.variable_IsDefault))
                    {
                        OpenConfigurationDefault(drv[SBGlobalConstants.ColumnName_FullPathSort].ToString());
                    }
                    else
                    {
                        _bidBrowser.InitForBrowser(_bidBrowser.DocH.UiApp, _bidBrowser._dataTable, _bidBrowser._controler);
                    }
                }
                else
                {
                    _bidBrowser.InitForBrowser(_bidBrowser.DocH.UiApp, _bidBrowser._dataTable, _bidBrowser._controler);
                }
            }
        }

        /// <summary>
        /// Acts only after InvokeConfiguration has set _isLoaded. Unlike OpenConfiguration, a
        /// prompt row that is not marked default opens nothing and leaves the browser as it is.
        /// Button states are refreshed after every handled change, and any exception is caught and
        /// ignored.
        /// </summary>
        private void comboBoxSavedConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (_isLoaded)
                {
                    if (_comboBoxSavedConfiguration.SelectedValue is DataRowView)
                    {
                        return;
                    }

                    // Null checks come before ToString here, so a cleared selection falls through
                    // to the else branch instead of throwing.
                    if (_comboBoxSavedConfiguration != null && _comboBoxSavedConfiguration.SelectedValue != null && !String.IsNullOrEmpty(_comboBoxSavedConfiguration.SelectedValue.ToString()))
                    {
                        OpenConfiguration1(_comboBoxSavedConfiguration.SelectedValue.ToString());
                    }
                    else
                    {
                        DataRowView drv = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                        if ((drv != null) && (DataSetUtilities.GetValueBool(drv.Row, SBGlobalConstants.variable_IsDefault)))
                        {
                            OpenConfigurationDefault(drv[SBGlobalConstants.ColumnName_FullPathSort].ToString());
                        }
                    }

                    SetConfigurationControls();
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Any exception from SaveFileAs, including file copy errors, is caught and ignored here; a
        /// subclass overriding SaveFileAs gets the same handling.
        /// </summary>
        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileAs();
            }
            catch (Exception exx)
            { }
        }

        /// <summary>
        /// Save, Rename and Delete forward to virtual methods that catch their own exceptions, so
        /// subclasses can replace the behaviour without touching the wiring.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveClick();
        }

        private void buttonRename_Click(object sender, EventArgs e)
        {
            RenameClick();
        }

        private void _buttonDelete_Click(object sender, EventArgs e)
        {
            DeleteClick();
        }

        /// <summary>
        /// Clears the configuration name stored in the working grouping file, so the working state
        /// no longer matches any saved setup by name; failures are ignored.
        /// </summary>
        public virtual void DeleteConfigurationName()
        {
            try
            {
                string groupingFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName, ApplicationData.FileExistsAction.Delete);

                ElementFilterSelected.SetConfigurationName(groupingFileNameCurrent, "");
            }
            catch
            { }
        }

        /// <summary>
        /// Saves the working state as a new named setup. It asks for a name and refuses it if it is
        /// invalid or already used. It then stamps the name into the working grouping file, copies
        /// both working files and the sort/filter state under that name, adds a list row and
        /// selects it without reopening it.
        /// </summary>
        public virtual void SaveFileAs()
        {
           string configurationName = null;

            // The dialog is titled with the Save As button text and only accepts a string value.
            FormGetValue frm = new FormGetValue(_buttonSaveAs.Text, typeof(System.String), Localization.GetString("messageEnterConfigurationName"));
            
            if (frm.ShowDialog() == DialogResult.OK)
            {
                configurationName = frm.ReturnValue;
            }
            
            // If the dialog was cancelled, configurationName is still null when it reaches the
            // validity check.
            if (!FileNameUtils.IsFileNameValid(configurationName, true))
                return;

                        
            String spFFN = null;
            String sgFFN = null;
            GetFiles(configurationName, out spFFN, out sgFFN);
            // Only the sp file is checked, since the list is built from those files; an existing
            // name stops here before anything is written.
            if (InputOutputUtilities.FileExists(spFFN))
            {
                MessageBoxUtilities.ShowText(Localization.GetString("messageConfiguration001", new string[] { configurationName }), MessageBoxIcon.Warning);
                return;
            }

            String selectedParametersFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName, ApplicationData.FileExistsAction.Delete);
            String groupingFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName, ApplicationData.FileExistsAction.Delete);

            // The name is written into the working grouping file before copying, so the saved sg
            // copy carries it and reading the working file back afterwards yields the new name.
            ElementFilterSelected.SetConfigurationName(groupingFileNameCurrent, configurationName);

            InputOutputUtilities.CopyFile(selectedParametersFileNameCurrent, spFFN);
            InputOutputUtilities.CopyFile(groupingFileNameCurrent, sgFFN);
            // Sort/filter state is stored under name + ".xml", the same name SetSortFilter() later
            // builds from the selected value.
            SerializeSortFilterController(configurationName);
            if (SortFilterController != null)
            {
                SortFilterController.FromSelection = false;
            }
            // Appends the new row straight to the bound table instead of rebuilding the list; its
            // IsDefault cell stays DBNull.
            AddRow(spFFN, configurationName);
            _elementFilterSelected = ApplicationData.DeserializeXml(typeof(ElementFilterSelected), SB_CommonControlers.groupingFileName) as ElementFilterSelected;

            // With the event locked, selecting the new row only updates button states and does not
            // reopen the setup just saved.
            SetSavedConfigurationItem(true);

            MessageBoxUtilities.ShowMessage1(String.Format("Configuration '{0}' was saved", configurationName), MessageBoxIcon.Information, true, false);
        }

        /// <summary>
        /// Overwrites the selected setup with the current working files, then rebuilds the whole
        /// list from disk instead of editing the row. It stops quietly when no row is selected,
        /// when the name is empty, or when the prompt row is selected, which it recognizes by
        /// comparing the display text with the localized prompt.
        /// </summary>
        internal void ResaveFileAsAndRefill()
        {
            DataRowView drowView = _comboBoxSavedConfiguration.SelectedItem as DataRowView;

            if (drowView == null)
                return;

            // DisplayMember is the FilesSort column, which for saved rows holds the same name as
            // the value column.
            string configurationName = drowView[_comboBoxSavedConfiguration.DisplayMember].ToString();

            if (String.IsNullOrEmpty(configurationName))
                return;

            if (configurationName.Equals(Localization.GetString("globalCaptionPleaseSelectConfiguration")))
                return;

            // The selected setup's files exist, and the copies below overwrite them.
            String spFFN = null;
            String sgFFN = null;
            GetFiles(configurationName, out spFFN, out sgFFN);

            String selectedParametersFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName, ApplicationData.FileExistsAction.Delete);
            String groupingFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName, ApplicationData.FileExistsAction.Delete);

            ElementFilterSelected.SetConfigurationName(groupingFileNameCurrent, configurationName);

            InputOutputUtilities.CopyFile(selectedParametersFileNameCurrent, spFFN);
            InputOutputUtilities.CopyFile(groupingFileNameCurrent, sgFFN);
            SerializeSortFilterController(configurationName);
            if (SortFilterController != null)
            {
                SortFilterController.FromSelection = false;
            }
            _elementFilterSelected = ApplicationData.DeserializeXml(typeof(ElementFilterSelected), SB_CommonControlers.groupingFileName) as ElementFilterSelected;


            // Rebuilding the list reselects the row matching the name just reread, with the event
            // locked so the setup is not reloaded.
            SetSavedConfiguration(true);

            MessageBoxUtilities.ShowMessage1(String.Format("Configuration '{0}' was saved", configurationName), MessageBoxIcon.Information, true, false);
        }

        /// <summary>
        /// Removes the selected setup: its two files, its sort/filter entry and its list row. The
        /// prompt row, whose value is DBNull, cannot be deleted.
        /// </summary>
        public virtual void DeleteClick()
        {
            try
            {
                DataRowView drow = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if ((drow != null) && (drow[SBGlobalConstants.ColumnName_ValueSort] is System.DBNull))
                {
                    return;
                }

                // Index and name are captured before the selection moves, since both change once
                // the prompt row is selected.
                int selectedIndex = _comboBoxSavedConfiguration.SelectedIndex;
                String configurationName = _comboBoxSavedConfiguration.Text;

                String spFFN = null;
                String sgFFN = null;
                GetFiles(configurationName, out spFFN, out sgFFN);

                // Selecting the prompt row first means the row being removed is no longer the
                // selected item; this change goes through the selection handler like a user pick.
                _comboBoxSavedConfiguration.SelectedIndex = 0;

                InputOutputUtilities.DeleteFile(spFFN);
                InputOutputUtilities.DeleteFile(sgFFN);

                if (SortFilterController != null)
                {
                    // Removes the sort/filter data stored under this name; the empty first
                    // argument matches how the Serialize and Rename calls pass it.
                    SortFilterController.Delete(String.Empty, configurationName);
                }

                (_comboBoxSavedConfiguration.DataSource as DataView).Delete(selectedIndex);

                MessageBoxUtilities.ShowMessage1(String.Format("Configuration '{0}' was deleted", configurationName), MessageBoxIcon.Information, true, false);
            }
            catch (Exception ex1)
            { }
        }

        /// <summary>
        /// Renames the selected setup. It writes the current working files under the new name,
        /// deletes the old pair when the new name maps to different files, renames the sort/filter
        /// entry and edits the list row in place. A count below 2 means only the prompt row is
        /// listed.
        /// </summary>
        public virtual void RenameClick()
        {
            try
            {
                if (_comboBoxSavedConfiguration.Items.Count < 2)
                {
                    return;
                }

                string configurationNameFrom = null;
                DataRowView drow = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                // A DBNull value marks the prompt row, which cannot be renamed. With no selection,
                // drow is null and the resulting exception goes to the catch below.
                if (drow[SBGlobalConstants.ColumnName_ValueSort] is System.DBNull)
                {
                    return;
                }
                configurationNameFrom = drow[SBGlobalConstants.ColumnName_ValueSort].ToString();

                string configurationNameTo = null;

                FormGetValue frm = new FormGetValue(_buttonRename.Text, typeof(System.String), Localization.GetString("messageEnterConfigurationName"));
                // The dialog opens with the current name filled in for editing.
                frm.TexBoxValue.Text = configurationNameFrom;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    configurationNameTo = frm.ReturnValue;
                }

                if (!FileNameUtils.IsFileNameValid(configurationNameTo, true))
                    return;

                String spFFN = null;
                String sgFFN = null;

                //from files
                GetFiles(configurationNameFrom, out spFFN, out sgFFN);
                String spFFNFrom = spFFN;
                String sgFFNFrom = sgFFN;

                String selectedParametersFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName, ApplicationData.FileExistsAction.Delete);
                String groupingFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName, ApplicationData.FileExistsAction.Delete);

                GetFiles(configurationNameTo, out spFFN, out sgFFN);
                // The paths are compared ignoring case. When the two names give paths that differ
                // only in case, otherFiles is false, so the existence check is skipped and the
                // files are overwritten in place instead of being deleted.
                bool otherFiles = !spFFN.Equals(spFFNFrom, StringComparison.OrdinalIgnoreCase);
                // As in SaveFileAs, a name that another setup already has is refused.
                if (otherFiles && InputOutputUtilities.FileExists(spFFN))
                {
                    MessageBoxUtilities.ShowText(Localization.GetString("messageConfiguration001", new string[] { configurationNameTo }), MessageBoxIcon.Warning);
                    return;
                }

                ElementFilterSelected.SetConfigurationName(groupingFileNameCurrent, configurationNameTo);

                // The new pair is filled from the current working files, not from the old saved
                // pair.
                InputOutputUtilities.CopyFile(selectedParametersFileNameCurrent, spFFN);
                InputOutputUtilities.CopyFile(groupingFileNameCurrent, sgFFN);
                // The old files are deleted only once the new ones are written.
                if (otherFiles)
                {
                    InputOutputUtilities.DeleteFile(spFFNFrom);
                    InputOutputUtilities.DeleteFile(sgFFNFrom);
                }


                if (SortFilterController != null)
                {
                    SortFilterController.Rename(String.Empty, configurationNameFrom, configurationNameTo);
                }
                // Reread so the row gets the name actually stored in the grouping file, which
                // SetConfigurationName has just set to the new name.
                _elementFilterSelected = ApplicationData.DeserializeXml(typeof(ElementFilterSelected), SB_CommonControlers.groupingFileName) as ElementFilterSelected;
                DataRowView drowView1 = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                drowView1[SBGlobalConstants.ColumnName_FilesSort] = _elementFilterSelected.ConfigurationName;
                drowView1[SBGlobalConstants.ColumnName_ValueSort] = _elementFilterSelected.ConfigurationName;
                drowView1[SBGlobalConstants.ColumnName_FullPathSort] = spFFN;

                // Cleared so that selecting the prompt row and then the renamed row does not
                // reopen a setup; it is set back only after the message box is shown.
                _isLoaded = false;
                _comboBoxSavedConfiguration.SelectedIndex = 0;
                SetSavedConfigurationItem(); //нужно, т.к. data_base перезатирала изменения

                MessageBoxUtilities.ShowMessage1(String.Format("Configuration '{0}' was renamed to '{1}'", configurationNameFrom, configurationNameTo), MessageBoxIcon.Information, true, false);
                _isLoaded = true;
            }
            catch (Exception ex1)
            {
                // A failed rename leaves the selection handler working.
                _isLoaded = true;
            }
        }

        /// <summary>
        /// Overwrites the selected setup with the working state. With only the prompt row listed,
        /// or with the prompt row selected, it falls back to SaveFileAs so that a name is asked
        /// for. With no row selected, nothing happens.
        /// </summary>
        public virtual void SaveClick()
        {
            try
            {
                if (_comboBoxSavedConfiguration.Items.Count < 2)
                {
                    SaveFileAs();
                    return;
                }

                DataRowView drowView = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (drowView != null)
                {
                    if (drowView[SBGlobalConstants.ColumnName_ValueSort] is System.DBNull)
                    {
                        SaveFileAs();
                        return;
                    }
                    string configurationName = drowView[SBGlobalConstants.ColumnName_ValueSort].ToString();

                    String spFFN = null;
                    String sgFFN = null;
                    GetFiles(configurationName, out spFFN, out sgFFN);
                    // The existing pair is removed first and then rewritten from the working files
                    // under the same name.
                    InputOutputUtilities.DeleteFile(spFFN);
                    InputOutputUtilities.DeleteFile(sgFFN);

                    String selectedParametersFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName, ApplicationData.FileExistsAction.Delete);
                    String groupingFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName, ApplicationData.FileExistsAction.Delete);

                    ElementFilterSelected.SetConfigurationName(groupingFileNameCurrent, configurationName);

                    InputOutputUtilities.CopyFile(selectedParametersFileNameCurrent, spFFN);
                    InputOutputUtilities.CopyFile(groupingFileNameCurrent, sgFFN);

                    // SelectedValue is the same value column read above, so the sort/filter file
                    // gets the name + ".xml" used by the other save paths.
                    SerializeSortFilterController(_comboBoxSavedConfiguration.SelectedValue.ToString());
                }
            }
            catch (Exception ex1)
            { }
        }

        /// <summary>
        /// Copies the named pair over the working files and refreshes the browser. Paths follow the
        /// same scheme as GetFiles, prefix + name + ".xml": for the name Walls, the files are the
        /// Prefix_sp_ value followed by Walls.xml and the Prefix_sg_ value followed by Walls.xml.
        /// The folder used here is _folder, which GetSavedConfigurations sets.
        /// </summary>
        public void OpenConfiguration1(string configurationName)
        {
            String oldFileNameSpFull = System.IO.Path.Combine(_folder, SBGlobalConstants.Prefix_sp_ + configurationName + ".xml");
            String oldFileNameSgFull = System.IO.Path.Combine(_folder, SBGlobalConstants.Prefix_sg_ + configurationName + ".xml");

            String oldFileNameSp = ApplicationData.GetFileName(oldFileNameSpFull, ApplicationData.FileExistsAction.Delete);
            String oldFileNameSg = ApplicationData.GetFileName(oldFileNameSgFull, ApplicationData.FileExistsAction.Delete);

            String selectedParametersFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName, ApplicationData.FileExistsAction.Overwrite);
            String groupingFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName, ApplicationData.FileExistsAction.Overwrite);


            InputOutputUtilities.CopyFile(oldFileNameSp, selectedParametersFileNameCurrent);
            InputOutputUtilities.CopyFile(oldFileNameSg, groupingFileNameCurrent);
            DataRefresh();
        }

        /// <summary>
        /// Opens a setup from explicit paths. A path whose file does not exist is skipped, which
        /// keeps the current working file for that half, and the browser is then refreshed with the
        /// sort/filter file at sfsPath.
        /// </summary>
        public void OpenConfigurationFromPaths(string configurationName, string spPath, string sgPath, string sfsPath)
        {
            String selectedParametersFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName, ApplicationData.FileExistsAction.Overwrite);
            String groupingFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName, ApplicationData.FileExistsAction.Overwrite);
                       
            if (InputOutputUtilities.FileExists(spPath))
            {
                InputOutputUtilities.CopyFile(spPath, selectedParametersFileNameCurrent);
            }
            if (InputOutputUtilities.FileExists(sgPath))
            {
                InputOutputUtilities.CopyFile(sgPath, groupingFileNameCurrent);
            }
            DataRefresh(sfsPath);
        }

        /// <summary>
        /// Opens a default setup from the path of its selected-parameters file. The grouping file
        /// is expected in the same directory, named with the Prefix_grouping_ value followed by the
        /// same file name: for dir\a.xml it is dir\ plus that prefix plus a.xml. Both files are
        /// copied over the working files before the refresh.
        /// </summary>
        protected void OpenConfigurationDefault(string fileName)
        {
            String fileNameSp = fileName;
            String fileNameSg = System.IO.Path.GetDirectoryName(fileName);
            String fileNameSg1 = SBGlobalConstants.Prefix_grouping_ + System.IO.Path.GetFileName(fileName);
            fileNameSg = System.IO.Path.Combine(fileNameSg, fileNameSg1);

            String selectedParametersFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.selectedParametersFileName, ApplicationData.FileExistsAction.Overwrite);
            String groupingFileNameCurrent = ApplicationData.GetFileName(SB_CommonControlers.groupingFileName, ApplicationData.FileExistsAction.Overwrite);


            InputOutputUtilities.CopyFile(fileNameSp, selectedParametersFileNameCurrent);
            InputOutputUtilities.CopyFile(fileNameSg, groupingFileNameCurrent);
            DataRefresh();
        }

        /// <summary>
        /// Asks the browser to reload from the working files. Exceptions are caught so that open
        /// and save paths carry on; it is virtual so subclasses can change how the refresh happens.
        /// </summary>
        public virtual void DataRefresh()
        {

            try
            {
                _bidBrowser.RefreshConfiguration();
            }
            catch
            { }
        }

        /// <summary>
        /// Same as the parameterless refresh, but also hands the browser a sort/filter file path to
        /// apply.
        /// </summary>
        public virtual void DataRefresh(String sfsPath)
        {

            try
            {
                _bidBrowser.RefreshConfiguration(sfsPath);
            }
            catch
            { }
        }

        /// <summary>
        /// Applies the sort/filter data stored for the selected setup, found as the selected value
        /// + ".xml", which is the name SerializeSortFilterController writes when isFullPath is
        /// false. It does nothing when SortFilterController is null, and any error is ignored.
        /// </summary>
        public void SetSortFilter()
        {
            if (SortFilterController != null)
            {
                try
                {
                    SortFilterController.SetSortAndFilter(ref _bidBrowser, String.Empty, _comboBoxSavedConfiguration.SelectedValue.ToString() + ".xml");
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Full-path counterpart of SetSortFilter(), matching SerializeSortFilterController with
        /// isFullPath true.
        /// </summary>
        public void SetSortFilter(String sfsPath)
        {
            if (SortFilterController != null)
            {
                try
                {
                    SortFilterController.SetSortAndFilter(ref _bidBrowser, sfsPath);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Builds the full paths of the named pair in SBGlobalConstants.Folder_CurrentMultiConfig,
        /// passing each through ApplicationData.GetFileName. If anything throws, both outputs stay
        /// null and callers receive null paths.
        /// </summary>
        protected void GetFiles(string configurationName, out String dspFFN, out String dsgFFN)
        {
            dspFFN = null;
            dsgFFN = null;
            try
            {
                string folder = SBGlobalConstants.Folder_CurrentMultiConfig;
                String fileNameSp = System.IO.Path.Combine(folder, SBGlobalConstants.Prefix_sp_ + configurationName + ".xml");
                String fileNameSg = System.IO.Path.Combine(folder, SBGlobalConstants.Prefix_sg_ + configurationName + ".xml");


                dspFFN = ApplicationData.GetFileName(fileNameSp, ApplicationData.FileExistsAction.Delete);
                dsgFFN = ApplicationData.GetFileName(fileNameSg, ApplicationData.FileExistsAction.Delete);
            }
            catch (Exception ex1)
            { }
        }

        /// <summary>
        /// With isFullPath false, serializationName is a setup name and ".xml" is appended (Walls
        /// becomes Walls.xml). With isFullPath true, the string is passed on unchanged as a path.
        /// </summary>
        public void SerializeSortFilterController(String serializationName, bool isFullPath = false)
        {
            if (SortFilterController != null)
            {
                if (!isFullPath)
                {
                    SortFilterController.Serialize(String.Empty, serializationName + ".xml", _bidBrowser);
                }
                else
                {
                    SortFilterController.Serialize(serializationName, _bidBrowser);
                }
            }
        }

        /// <summary>
        /// Adds a saved-setup row directly to the DataTable behind the combo box's DataView,
        /// putting the same name in the display and value columns as GetSavedConfigurations does.
        /// If the data source is not a DataView, the exception is caught and no row is added.
        /// </summary>
        private void AddRow(String FullPath, String name)
        {
            try
            {
                DataTable dt = (_comboBoxSavedConfiguration.DataSource as DataView).Table;
                DataRow row = dt.NewRow();
                row[SBGlobalConstants.ColumnName_FullPathSort] = FullPath;
                row[SBGlobalConstants.ColumnName_FilesSort] = name;
                row[SBGlobalConstants.ColumnName_ValueSort] = name;
                dt.Rows.Add(row);
            }
            catch (Exception ex1)
            { }
        }

        /// <summary>
        /// Rebuilds the drop-down from the files on disk and reselects the row whose name matches
        /// _elementFilterSelected. DataSource is cleared before Items.Clear because a bound
        /// ComboBox does not allow its Items to be changed. With lockItem true, the selection
        /// handler does not open the reselected setup.
        /// </summary>
        public void SetSavedConfiguration(bool lockItem = false)
        {
            try
            {
                _comboBoxSavedConfiguration.DataSource = null;
                _comboBoxSavedConfiguration.Items.Clear();

                DataTable list = GetSavedConfigurations(SBGlobalConstants.Prefix_sp_);

                if (list != null)
                {
                    // DataSource is set before ValueMember, so selection events raised during
                    // binding see a DataRowView as SelectedValue; OpenConfiguration and the change
                    // handler return early in that case.
                    _comboBoxSavedConfiguration.DataSource = list.DefaultView;
                    _comboBoxSavedConfiguration.DisplayMember = SBGlobalConstants.ColumnName_FilesSort;
                    _comboBoxSavedConfiguration.ValueMember = SBGlobalConstants.ColumnName_ValueSort;
                }
                SetSavedConfigurationItem(lockItem);
            }
            catch (Exception ex1)
            { }
        }

        /// <summary>
        /// Selects the first row whose display text equals the last-read ConfigurationName and
        /// refreshes button states; when no row matches, the selection is left unchanged. With
        /// lockEvent true, _isLoaded is cleared for the loop and then set to true whatever it was
        /// before. With false, the caller manages the flag, as RenameClick does.
        /// </summary>
        private void SetSavedConfigurationItem(bool lockEvent = false)
        {
            if (lockEvent)
            {
                _isLoaded = false;
            }

            for (int i = 0; i < _comboBoxSavedConfiguration.Items.Count; i++)
            {
                // Each item is a DataRowView from the bound view. A null _elementFilterSelected
                // compares against null, and no row with display text matches it.
                if ((_comboBoxSavedConfiguration.Items[i] as DataRowView)[_comboBoxSavedConfiguration.DisplayMember]?.ToString()
                    == _elementFilterSelected?.ConfigurationName)
                {
                    _comboBoxSavedConfiguration.SelectedIndex = i;
                    SetConfigurationControls();
                    break;
                }
            }

            if (lockEvent)
            {
                _isLoaded = true;
            }
        }

        /// <summary>
        /// Enables Save, Rename and Delete for a saved row and disables them for the prompt row,
        /// which is recognized by its DBNull value. With no selection the buttons keep their state,
        /// and Save As and the combo box are not touched here.
        /// </summary>
        public void SetConfigurationControls()
        {
            try
            {
                DataRowView drow = _comboBoxSavedConfiguration.SelectedItem as DataRowView;
                if (drow != null)
                {
                    if (drow[SBGlobalConstants.ColumnName_ValueSort] is System.DBNull)
                    {
                        _buttonDelete.Enabled = false;
                        _buttonRename.Enabled = false;
                        _buttonSave.Enabled = false;
                    }
                    else
                    {
                        _buttonDelete.Enabled = true;
                        _buttonRename.Enabled = true;
                        _buttonSave.Enabled = true;
                    }
                }
            }
            catch (Exception ex1)
            { }
        }


        /// <summary>
        /// Builds the list table with four columns: full path, display name, value and a Boolean
        /// IsDefault. The first row is always the localized prompt. Each file in the folder whose
        /// name starts with filePrefix adds a row holding the rest of the name without its
        /// extension: prefix + Walls.xml gives display and value Walls. A missing folder or an
        /// unreadable listing leaves only the prompt row.
        /// </summary>
        private DataTable GetSavedConfigurations(String filePrefix)
        {
            try
            {
                _folder = SBGlobalConstants.Folder_CurrentMultiConfig;
                string xmlFile = ApplicationData.GetFileName(_folder, ApplicationData.FileExistsAction.Delete);

                string[] files = null;
                try
                {
                    if (System.IO.Directory.Exists(xmlFile))
                    {
                        files = System.IO.Directory.GetFiles(xmlFile);
                    }
                }
                catch { }

                DataTable dt = new DataTable();
                dt.Columns.Add(SBGlobalConstants.ColumnName_FullPathSort);
                dt.Columns.Add(SBGlobalConstants.ColumnName_FilesSort);
                dt.Columns.Add(SBGlobalConstants.ColumnName_ValueSort);
                dt.Columns.Add(SBGlobalConstants.variable_IsDefault, typeof(System.Boolean));





                String prompt = Localization.GetString("globalCaptionPleaseSelectConfiguration");

                // Three values for four columns, so IsDefault is left DBNull here, as it is for
                // every file row.
                dt.Rows.Add(null, prompt, null);
                if (files == null || files.Length == 0)
                {
                    if (dt.Rows.Count < 1)
                    {
                        return null;
                    }
                }
                if (files != null)
                {
                    foreach (var file in files)
                    {
                        try
                        {
                            string fileshortname = System.IO.Path.GetFileName(file);
                            // A file name shorter than the prefix makes Substring throw; the inner
                            // catch skips only that file.
                            if (fileshortname.Substring(0, filePrefix.Length) == filePrefix)
                            {
                                string name = System.IO.Path.GetFileNameWithoutExtension(fileshortname).Substring(filePrefix.Length);
                                dt.Rows.Add(file, name, name);
                            }
                        }
                        catch
                        { }
                    }
                }

                GC.Collect();
                // The table always contains at least the prompt row; null is returned only when
                // building it throws.
                return dt;
            }
            catch (Exception ex1)
            { }

            return null;
        }


    }
}
