/*
 * Shows a dialog where the user picks a category from a dictionary of named tables and browses its
 * rows in the inherited grid, with a Select checkbox column marking the chosen rows. The
 * constructor rebuilds the base form's layout around a category combo box and then fills that box.
 * Its first selection binds the matching table's default view to the grid. When the saved-jobs
 * category is shown, Delete removes every checked job from the stored saved-jobs list, along with
 * its files and folder, writes the list back, and then rebuilds or drops that category. The
 * _isLoaded flag is cleared while the grid's data source is swapped, so the selection events this
 * raises do not rewrite the checkboxes.
 */
using Ac.Mui;
using EvriTra.Revit.Extentions.Common.Forms;
using EvriTra.Revit.SmartBrowser.CgTraderWeb;
using EvriTra.Revit.SmartBrowser.Common;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    /// <summary>
    /// Reuses the dataGrid, OK/Cancel buttons, button panel and _isLoded flag of FormShowData, and
    /// moves the grid and button panel into its own layout.
    /// </summary>
    public class FormSelectItem : FormShowData
    {
        /// <summary>
        /// When false, which is the default, the Select column acts as a single choice that follows
        /// the current row; when true, SetMultiSelection leaves the checkboxes alone.
        /// </summary>
        private bool _multiSelect;
        private TableLayoutPanel tableLayoutPanelMain;
        private TableLayoutPanel tableLayoutPanelSuper;
        private ComboBox comboBoxSelectItemCategory;
        private Button buttonDelete;
        private Button buttonShowHistory;
        /// <summary>
        /// False while the grid's data source is being replaced, so dataGrid_SelectionChanged skips
        /// SetMultiSelection for the selection changes that rebinding causes.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// The view passed to the constructor, kept so the grid can fall back to it once the
        /// saved-jobs category has no rows left.
        /// </summary>
        private DataView _emptyDataView;
        /// <summary>
        /// Maps each combo box caption to the table shown for it; buttonDelete_Click replaces or
        /// removes the saved-jobs entry.
        /// </summary>
        private Dictionary<string, DataTable> _filesDictionary;
        public bool MultiSelect
        {
            get => _multiSelect;
            set => _multiSelect = value;
        }

        public Button ButtonShowHistory { get => buttonShowHistory; set => buttonShowHistory = value; }
        public Button ButtonDelete { get => buttonDelete; set => buttonDelete = value; }
        public ComboBox ComboBoxSelectItemCategory { get => comboBoxSelectItemCategory; set => comboBoxSelectItemCategory = value; }

        /// <summary>
        /// The dataView must already contain the Select column, because SetFormFields reads it from
        /// the grid before any category is bound.
        /// </summary>
        public FormSelectItem(Dictionary<string, DataTable> filesDictionary,DataView dataView, string capture, DataGridViewSelectionMode selectionMode,
         bool[] columnsVisibilityMatrix,
        int[] columnsWidthsMatrix,
        string[] columnsHeaderTextsMatrix) :
            base(dataView, capture, selectionMode, columnsVisibilityMatrix, columnsWidthsMatrix, columnsHeaderTextsMatrix,true)
        {
            _emptyDataView = dataView;

            SetFormFields();
            _msg.Visible = false;
            Width = 800;
            Height = 450;
            // The grid's own MultiSelect stays off; whether several rows can be checked is
            // governed by _multiSelect instead.
            dataGrid.MultiSelect = false;
            dataGrid.SelectionChanged += dataGrid_SelectionChanged;
            RemakeFormDesign();
            // Must be set before FillComboBox, because setting SelectedIndex there raises
            // SelectedIndexChanged, which reads the dictionary.
            _filesDictionary = filesDictionary;

            FillComboBox();
        }

        /// <summary>
        /// Replaces the base form's main layout: the grid and the OK/Cancel panel are moved into a
        /// three-row panel with the category combo box on top, and that panel is wrapped in a
        /// padded outer panel.
        /// </summary>
        private void RemakeFormDesign()
        {
            Controls.Remove(TableLayoutMain);


            buttonShowHistory = new Button();
            buttonShowHistory.Anchor = AnchorStyles.Right;
            buttonShowHistory.AutoSize = true;
            buttonShowHistory.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonShowHistory.Location = new System.Drawing.Point(3, 3);
            buttonShowHistory.MinimumSize = new System.Drawing.Size(80, 27);
            buttonShowHistory.Name = "buttonShowHistory";
            buttonShowHistory.Size = new System.Drawing.Size(80, 27);
            buttonShowHistory.TabIndex = 27;
            buttonShowHistory.Text = Localization.GetString("buttonShowHistory");
            buttonShowHistory.UseVisualStyleBackColor = true;
            buttonShowHistory.Click += buttonShowHistory_Click;
            buttonShowHistory.Enabled = false;
            // The history button starts hidden, so ManageShowHistoryButtonState does nothing until
            // a caller makes it visible through ButtonShowHistory.
            buttonShowHistory.Visible = false;

            buttonDelete = new Button();
            buttonDelete.Anchor = AnchorStyles.Right;
            buttonDelete.AutoSize = true;
            buttonDelete.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttonDelete.Location = new System.Drawing.Point(3, 3);
            buttonDelete.MinimumSize = new System.Drawing.Size(80, 27);
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new System.Drawing.Size(80, 27);
            buttonDelete.TabIndex = 27;
            buttonDelete.Text = Localization.GetString("buttonDelete");
            buttonDelete.UseVisualStyleBackColor = true;
            buttonDelete.Click += buttonDelete_Click;
            buttonDelete.Enabled = false;


            // OK and Cancel are taken out and re-added so the final order is history, delete, OK,
            // cancel in columns 0 to 3.
            TableLayoutPanelOkCancel.Controls.Remove(buttonOK);
            TableLayoutPanelOkCancel.Controls.Remove(buttonCancel);
            TableLayoutPanelOkCancel.ColumnCount = 4;
            TableLayoutPanelOkCancel.ColumnStyles.Add(new ColumnStyle());
            TableLayoutPanelOkCancel.ColumnStyles.Add(new ColumnStyle());
            TableLayoutPanelOkCancel.Controls.Add(buttonShowHistory, 0, 0);
            TableLayoutPanelOkCancel.Controls.Add(buttonDelete, 1, 0);
            TableLayoutPanelOkCancel.Controls.Add(buttonOK, 2, 0);
            TableLayoutPanelOkCancel.Controls.Add(buttonCancel, 3, 0);


            comboBoxSelectItemCategory = new ComboBox();
            comboBoxSelectItemCategory.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            comboBoxSelectItemCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSelectItemCategory.FormattingEnabled = true;
            comboBoxSelectItemCategory.Dock = DockStyle.Fill;
            comboBoxSelectItemCategory.Location = new System.Drawing.Point(3, 3);
            comboBoxSelectItemCategory.Name = "comboBoxSelectItemCategory";
            comboBoxSelectItemCategory.Size = new System.Drawing.Size(221, 21);
            comboBoxSelectItemCategory.TabIndex = 16;
            comboBoxSelectItemCategory.SelectedIndexChanged += comboBoxSelectItemCategory_SelectedIndexChanged;
            tableLayoutPanelMain = new TableLayoutPanel();
            tableLayoutPanelMain.AutoSize = true;
            tableLayoutPanelMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelMain.ColumnCount = 1;
            tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanelMain.Dock = DockStyle.Fill;
            tableLayoutPanelMain.Controls.Add(comboBoxSelectItemCategory, 0, 0);
            // Adding dataGrid here moves it out of the base layout removed above; the percent row
            // lets the grid take all the height left by the combo box and button rows.
            tableLayoutPanelMain.Controls.Add(dataGrid, 0, 1);
            tableLayoutPanelMain.Controls.Add(TableLayoutPanelOkCancel, 0, 2);
            tableLayoutPanelMain.Location = new System.Drawing.Point(3, 3);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            tableLayoutPanelMain.RowCount = 3;
            tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            tableLayoutPanelMain.Size = new System.Drawing.Size(400, 390);
            tableLayoutPanelMain.TabIndex = 0;



            tableLayoutPanelSuper = new TableLayoutPanel();
            tableLayoutPanelSuper.AutoSize = true;
            tableLayoutPanelSuper.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanelSuper.ColumnCount = 1;
            tableLayoutPanelSuper.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanelSuper.Controls.Add(tableLayoutPanelMain, 0, 0);
            tableLayoutPanelSuper.Dock = DockStyle.Fill;
            tableLayoutPanelSuper.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelSuper.Name = "tableLayoutPanelSuper";
            tableLayoutPanelSuper.Padding = new System.Windows.Forms.Padding(8, 8, 8, 2);
            tableLayoutPanelSuper.RowCount = 0;
            tableLayoutPanelSuper.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelSuper.Size = new System.Drawing.Size(600, 450);
            tableLayoutPanelSuper.TabIndex = 1;



            Controls.Add(tableLayoutPanelSuper);
        }

        private void buttonShowHistory_Click(object sender, EventArgs e)
        {
            // Uses the SavedJob object of the first selected row; only the saved-jobs table built
            // by FormDataTableForSavedJobsForFormSelectItem stores one in that column.
            List<DataGridViewRow> selectedRows = dataGrid.GetSelectedRows();
             SavedJob savedJob = selectedRows[0].Cells[SBGlobalConstants.ColumnName_SavedJob].Value as SavedJob;
            savedJob.ShowHistory();
        }

        /// <summary>
        /// Acts only when the saved-jobs category is shown and the user answers Yes to the
        /// confirmation.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (comboBoxSelectItemCategory != null)
            {
                if (comboBoxSelectItemCategory.SelectedItem.ToString().
                    Equals(Localization.GetString("globalCaptionSavedJobs")))
                {
                  if( System.Windows.Forms.MessageBox.Show(Localization.GetString("messageAreYouSureDeleteSavedJobs"),
                        CurrentComponent.Component.DisplayName,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Rows to delete are those whose Select checkbox is ticked, not the grid's
                        // highlighted rows; the query runs lazily inside the foreach below.
                        IEnumerable<DataGridViewRow> selectedRows = dataGrid.GetDataGridViewRows()
                            .Select(item => new { item, isSelected= (bool)item.Cells[SBGlobalConstants.ColumnName_Select].Value }).Where(a => a.isSelected).Select(a => a.item);

                        if (selectedRows != null)
                        {
                            // Loads the stored list once; matching jobs are removed from it in
                            // memory and written back after the loop.
                            SavedJobsData existingSavedJobs = SavedJobsData.GetExistingSavedJobs();

                            foreach (DataGridViewRow savedJobRow in selectedRows)
                            {
                                try
                                {
                                    string jobOriginalFilePath = savedJobRow.Cells[SBGlobalConstants.ColumnName_FullPath].Value as string;

                                    string jobFolder = savedJobRow.Cells[SBGlobalConstants.ColumnName_JobFolder].Value as string;

                                    string jobName = savedJobRow.Cells[SBGlobalConstants.ColumnName_JobName].Value as string;
                                    SavedJob removableSavedJob = null;
                                    if (existingSavedJobs != null && existingSavedJobs.SavedJobs != null && existingSavedJobs.SavedJobs.Count > 0)
                                    {
                                        // A job matches only when both its name and its job file
                                        // path equal the row's values; only the first match is
                                        // removed.
                                        IEnumerable<SavedJob> savedJobLinq = existingSavedJobs.SavedJobs.
                                            Where(s => s.JobName.Equals(jobName) &&
                                            s.JobOriginalFilePath.Equals(jobOriginalFilePath));

                                        if (savedJobLinq != null && savedJobLinq.Count() > 0)
                                        {
                                            removableSavedJob = savedJobLinq.First();
                                        }
                                    }

                                    if (removableSavedJob != null)
                                    {
                                        existingSavedJobs.SavedJobs.Remove(removableSavedJob);
                                    }

                                    // The job's files are removed first, then its whole folder
                                    // recursively. A failure deleting the folder is ignored, and
                                    // any other failure skips the rest of that row while the loop
                                    // continues with the next one.
                                    SavedJobsData.DeleteAllTopFilesofSavedJob(jobFolder, jobName);

                                    try
                                    {
                                        Directory.Delete(jobFolder, true);
                                    }
                                    catch { }
                                }
                                catch 
                                {

                                }
                            }

                            // Written once, after every checked row is handled, so the file
                            // reflects all removals that succeeded.
                            EvriTra.Utilities.AppDomainUtils.ApplicationData.SerializeXml(existingSavedJobs, SBGlobalConstants.File_SavedJobs);

                            // With no jobs left, the saved-jobs category is dropped from both the
                            // combo box and the dictionary, and the grid falls back to the
                            // constructor's view.
                            if (existingSavedJobs.SavedJobs.Count == 0)
                            {
                                comboBoxSelectItemCategory.Items.Remove(Localization.GetString("globalCaptionSavedJobs"));
                                _filesDictionary.Remove(Localization.GetString("globalCaptionSavedJobs"));
                                // _isLoaded is cleared around the swap so the selection change it
                                // causes does not touch the Select column.
                                _isLoaded = false;
                                dataGrid.DataSource = _emptyDataView;
                                _isLoaded = true;
                                if (comboBoxSelectItemCategory.Items.Count > 0)
                                {
                                    // Selecting index 0 raises SelectedIndexChanged, which binds
                                    // the table of the first remaining category.
                                    comboBoxSelectItemCategory.SelectedIndex = 0;
                                }

                                if (buttonDelete != null)
                                {
                                    buttonDelete.Enabled = false;
                                }
                            }
                            else
                            {

                                // Rebuilding the table also re-sorts the list and drops jobs whose
                                // file is gone; the new table replaces the dictionary entry so
                                // switching categories later shows the updated rows.
                                DataTable savedJobsDataTable = FormDataTableForSavedJobsForFormSelectItem(existingSavedJobs);
                                _filesDictionary[Localization.GetString("globalCaptionSavedJobs")] = savedJobsDataTable;
                                dataGrid.DataSource = savedJobsDataTable;
                            }
                          
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends every dictionary key to the combo box without clearing it, so each call adds the
        /// keys again; selecting the first item binds its table through SelectedIndexChanged.
        /// </summary>
        public void FillComboBox()
        {
            if( comboBoxSelectItemCategory!=null && _filesDictionary!=null && _filesDictionary.Count>0)
            {
                foreach(var pair in _filesDictionary)
                {
                    comboBoxSelectItemCategory.Items.Add(pair.Key);
                }

                if(comboBoxSelectItemCategory.Items.Count>0)
                {
                    comboBoxSelectItemCategory.SelectedIndex = 0;

                    if (comboBoxSelectItemCategory.SelectedItem.ToString().
                             Equals(Localization.GetString("globalCaptionSavedJobs")))
                    {
                        buttonDelete.Enabled = true;
                    }
                }
            }
        }

        private void comboBoxSelectItemCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing is selected while buttonDelete_Click removes the selected category.
            if (_filesDictionary != null && _filesDictionary.Count>0 && comboBoxSelectItemCategory.SelectedItem != null)
            {
                _isLoaded = false;
                // The selected caption is used as the dictionary key, so combo box items and
                // dictionary keys must stay in step, as buttonDelete_Click does by removing from
                // both.
                dataGrid.DataSource = _filesDictionary[comboBoxSelectItemCategory.SelectedItem.ToString()].DefaultView;

                // Delete is available only while the saved-jobs category is shown.
                buttonDelete.Enabled = (comboBoxSelectItemCategory.SelectedItem.ToString().
                    Equals(Localization.GetString("globalCaptionSavedJobs"))) ? true : false;
                _isLoaded = true;
            }
        }

        /// <summary>
        /// Runs on every selection change: checkbox syncing waits for _isLoaded, while the history
        /// button state is recomputed every time.
        /// </summary>
        private void dataGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (_isLoaded )
            {
                    //Manage multiitem selection
                    SetMultiSelection(sender, true);

               
            }
            ManageShowHistoryButtonState();
        }

        /// <summary>
        /// The button is disabled first and re-enabled only when exactly one row is selected, that
        /// row's job folder has the history subfolder, and its modification run date is not blank.
        /// Any exception, such as a column name missing from a non-job table, leaves it disabled.
        /// </summary>
        private void ManageShowHistoryButtonState()
        {
            if (buttonShowHistory != null && buttonShowHistory.Visible)
            {
                buttonShowHistory.Enabled = false;
                try
                {
                    List<DataGridViewRow> selectedRows = dataGrid.GetSelectedRows();
                    if (selectedRows.Count == 1 && Directory.Exists(Path.Combine(selectedRows[0].Cells[SBGlobalConstants.ColumnName_JobFolder].Value as string
                                , SBGlobalConstants.Folder_History)) &&
                        !string.IsNullOrWhiteSpace(selectedRows[0].Cells[SBGlobalConstants.ColumnName_ModificationRunDate].Value as string))
                    {
                        buttonShowHistory.Enabled = true;
                    }
                }
                catch { }
            }
             
        }

        /// <summary>
        /// In single-choice mode, clears the Select cell of every row and, when setNewValue is
        /// true, ticks the current row's cell, so exactly one row is checked after a click. In
        /// multi-select mode it changes nothing. It also waits until the base form's _isLoded flag
        /// is set, and any exception leaves the cells as they are.
        /// </summary>
        private void SetMultiSelection(object sender, bool setNewValue)
        {
           
                try
                {
                    if (sender is DataGridView senderGrid)
                    {
                        if (senderGrid.FindForm() is FormShowData formShowData)
                        {
                            if (formShowData._isLoded)
                            {
                                if (!_multiSelect)
                                {
                                    foreach (DataGridViewRow row in senderGrid.Rows)
                                    {
                                        row.Cells[SBGlobalConstants.ColumnName_Select].Value = false;
                                    }

                                    if (setNewValue)
                                    {
                                        if (senderGrid.CurrentCell != null)
                                        {
                                            DataGridViewRow selectedRow = senderGrid.CurrentCell.OwningRow;

                                            selectedRow.Cells[SBGlobalConstants.ColumnName_Select].Value = true;

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
          

        }

        /// <summary>
        /// Makes only the Select column editable, so the user can tick rows but not change data;
        /// rows are selected whole, and the Select column can be sorted from its header.
        /// </summary>
        private void SetFormFields()
        {
            dataGrid.ReadOnly = false;
            foreach (DataGridViewColumn column in dataGrid.Columns)
            {
                column.ReadOnly = true;
            }
            dataGrid.Columns[SBGlobalConstants.ColumnName_Select].ReadOnly = false;
            dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGrid.Columns[SBGlobalConstants.ColumnName_Select].SortMode = DataGridViewColumnSortMode.Automatic;
             
        }

        /// <summary>
        /// Builds the grid table for saved jobs and changes the passed list on the way: jobs whose
        /// job file no longer exists are removed, and the rest are sorted newest first by that
        /// file's last write time. Returns null if any step throws.
        /// </summary>
        public static DataTable FormDataTableForSavedJobsForFormSelectItem(SavedJobsData savedJobs)
        {
            try
            {
               
                // Column order must match the object array passed to Rows.Add below, value for
                // value.
                DataTable savedJobsDataTable = new DataTable();
                
                savedJobsDataTable.Columns.Add(SBGlobalConstants.ColumnName_SavedJob, typeof(SavedJob));

                savedJobsDataTable.Columns.Add(SBGlobalConstants.ColumnName_FullPath, typeof(string));

                savedJobsDataTable.Columns.Add(SBGlobalConstants.ColumnName_JobFolder, typeof(string));

                savedJobsDataTable.Columns.Add(SBGlobalConstants.ColumnName_OriginailFilePath, typeof(string));

                savedJobsDataTable.Columns.Add(SBGlobalConstants.ColumnName_Select, typeof(bool));
                savedJobsDataTable.Columns.Add(SBGlobalConstants.ColumnName_OriginalFileName, typeof(string));
                savedJobsDataTable.Columns.Add(SBGlobalConstants.ColumnName_JobName, typeof(string));
                savedJobsDataTable.Columns.Add(SBGlobalConstants.ColumnName_Date, typeof(string));
                savedJobsDataTable.Columns.Add(SBGlobalConstants.ColumnName_ModificationRunDate, typeof(string));
               
                if (savedJobs != null && savedJobs.SavedJobs != null && savedJobs.SavedJobs.Count > 0)
                {
                  
                    savedJobs.SavedJobs.RemoveAll(x => !x.JobOriginalFilePath.FileExists());
                    savedJobs.SavedJobs = savedJobs.SavedJobs.OrderByDescending(x => x.JobOriginalFilePath.GetLastWriteTime()).ToList();
                    
                    foreach (SavedJob savedJob in savedJobs.SavedJobs)
                    {
                        if(savedJob.JobOriginalFilePath.FileExists())
                        {

                            // The job folder is the directory holding the job file, which
                            // buttonDelete_Click later deletes recursively; for a job file at
                            // ...\Jobs\A\a.rvt it is ...\Jobs\A.
                            string itemFolder = Path.GetDirectoryName(savedJob.JobOriginalFilePath);

                            // The Date column shows the job file's last write time, unless
                            // GetLatestFileofSavedJob returns a file that exists, in which case
                            // that file's time is used instead.
                            string jobLastWriteTime = savedJob.JobOriginalFilePath.
                                GetLastWriteTime().GetTimestampWithHoursAndMinutes();

                            string ghostFilePath = SavedJobsData.GetLatestFileofSavedJob(itemFolder, savedJob.JobName);
                            if (ghostFilePath.FileExists())
                            {
                                 jobLastWriteTime = ghostFilePath.
                                   GetLastWriteTime().GetTimestampWithHoursAndMinutes();
                            }

                            // Every row starts with Select set to false, so nothing is checked
                            // until the user picks a row.
                            savedJobsDataTable.Rows.Add(new object[] { savedJob,savedJob.JobOriginalFilePath,
                                itemFolder,
                                savedJob.OriginalFilePath, false,
                             savedJob.OriginalFileName,savedJob.JobName,
                              jobLastWriteTime,savedJob.ModificationRunDate
                            });
                        }
                    }

                }


                return savedJobsDataTable;
            }
            catch
            {
                return null;
            }
        }

       
    }
}
