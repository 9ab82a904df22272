using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.UI;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.Revit.SmartBrowser.Interfaces;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    /// <summary>
    /// The window of a modification job: the job's XML versions (XMLController) and saved grid
    /// configurations (ConfigController) above the family grid (SB_BidBrowser2). The statics name
    /// the job the window works on; the caller sets them before the window is built.
    /// </summary>
    public class FormModifyFamilies : Form
    {
        /// <summary>
        /// The job's settings folder under the application data folder: library name \ job name.
        /// </summary>
        public static string TopFolder = string.Empty;

        public static string JobName = string.Empty;

        /// <summary>
        /// The folder holding the job file and its XML versions.
        /// </summary>
        public static string JobDirectory = string.Empty;

        public static string OpendFileNameWithoutExtension = string.Empty;

        public static bool Saving;

        /// <summary>
        /// The type parameters of each grid row (by row GUID) as the grid was last built.
        /// </summary>
        public static Dictionary<string, List<ParameterData>> FamilyTypesAndParameters = new Dictionary<string, List<ParameterData>>();

        /// <summary>
        /// What the grid exports through and numbers Sort and Mark through (part 003 sets them).
        /// </summary>
        public static IDataConverter DataConverter;

        public static ILibraryElements LibraryElements;

        private readonly object _invoker;
        private TableLayoutPanel tableLayoutPanelMain;
        private TableLayoutPanel tableLayoutPanelTop;
        private Button buttonModifyFamilies;
        private readonly UIApplication _uiApp;
        public SB_BidBrowser2 bidBrowser;
        private ConfigController _configController;
        private XMLController _xmlController;
        private XmlInformation _xmlInformation;
        private string _originalFilePath = string.Empty;
        private string _libraryFilePath = string.Empty;

        public XMLController XmlController
        {
            get { return _xmlController; }
        }

        public XmlInformation XmlInformation
        {
            get { return _xmlInformation; }
            set { _xmlInformation = value; }
        }

        /// <summary>
        /// The job file the window edits.
        /// </summary>
        public string OriginalFilePath
        {
            get { return _originalFilePath; }
            set { _originalFilePath = value; }
        }

        /// <summary>
        /// The library the job was made from: Modify Families changes its family files and writes it anew.
        /// </summary>
        public string LibraryFilePath
        {
            get { return _libraryFilePath; }
            set { _libraryFilePath = value; }
        }

        public FormModifyFamilies(object invoker, string jobName, Families families)
            : this(invoker, jobName, families, null)
        {
        }

        public FormModifyFamilies(object invoker, string jobName, Families families, UIApplication uiApp)
        {
            _invoker = invoker;
            _uiApp = uiApp;
            JobName = jobName;
            OpendFileNameWithoutExtension = jobName;
            Name = "FormModifyFamilies";
            Text = Localization.GetString("FormModifyFamilies");
            Width = 1100;
            Height = 700;
            StartPosition = FormStartPosition.CenterScreen;

            tableLayoutPanelMain = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
            tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelTop = new TableLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, ColumnCount = 3, RowCount = 1 };
            tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanelTop.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            buttonModifyFamilies = new Button { Name = "buttonModifyFamilies", AutoSize = true, Text = Localization.GetString("buttonModifyFamilies") };
            buttonModifyFamilies.Click += new EventHandler(buttonModifyFamilies_Click);
            tableLayoutPanelTop.Controls.Add(buttonModifyFamilies, 2, 0);
            tableLayoutPanelMain.Controls.Add(tableLayoutPanelTop, 0, 0);

            bidBrowser = new SB_BidBrowser2 { Dock = DockStyle.Fill, Name = "bidBrowser" };
            bidBrowser.UserFamilies = families;
            bidBrowser.DocH = new ElementExtentions.DocumentContainer(uiApp);
            bidBrowser.DataConverter = DataConverter;
            bidBrowser.LibraryElements = LibraryElements;
            tableLayoutPanelMain.Controls.Add(bidBrowser, 0, 1);
            Controls.Add(tableLayoutPanelMain);
        }

        /// <summary>
        /// Builds the version and configuration controls, then the grid from the job's families:
        /// the grid settings are the job's own (sp_/sg_ files named after the job).
        /// </summary>
        public void InitializeConfiguration()
        {
            SB_CommonControlers.selectedParametersFileName = SBGlobalConstants.Prefix__sp + JobName + ".xml";
            SB_CommonControlers.groupingFileName = SBGlobalConstants.Prefix__sg + JobName + ".xml";
            SBGlobalConstants.Folder_CurrentMultiConfig = TopFolder + "\\" + SBGlobalConstants.Folder_MultiConfig;
            SBGlobalConstants.Folder_CurrentSortFilter = TopFolder + "\\" + SBGlobalConstants.Folder_SortFilter;

            _configController = new ConfigController(bidBrowser);
            _configController.OriginalFilePath = _originalFilePath;
            _configController.ConfigurationFolder = SBGlobalConstants.Folder_CurrentMultiConfig;
            _configController.SortFilterController = new SB_SortFilterContr(SBGlobalConstants.Folder_CurrentSortFilter);
            _configController.Initialize(tableLayoutPanelTop, 0, 1);

            _xmlController = new XMLController(tableLayoutPanelTop, 0, 0, _configController);
            _xmlController.BidBrowser = bidBrowser;
            _xmlController.JobDirectory = string.IsNullOrEmpty(JobDirectory) ? Path.GetDirectoryName(_originalFilePath) : JobDirectory;
            _xmlController.OriginalFilePath = _originalFilePath;
            _xmlController.XmlInformation = _xmlInformation ?? bidBrowser.UserFamilies.XmlInformation ?? new XmlInformation();

            bidBrowser.OriginalFilePath = _originalFilePath;
            bidBrowser.ConfigurationController = _configController;
            bidBrowser.XmlController = _xmlController;
            bidBrowser._controler = new SB_CommonControlers(SB_CommonControlers.groupingFileName, SB_CommonControlers.selectedParametersFileName);
            // RefillData empties the list it replaces, so it is given a copy of the job's list.
            bidBrowser.RefillData(new List<oFamily>(bidBrowser.UserFamilies.Family ?? new List<oFamily>()));

            _xmlController.FillComboBoxWithSavedBackUps();
            // The version controls start disabled; they are usable once the grid holds the job.
            _xmlController.ComboBoxSaved.Enabled = true;
            _xmlController.ButtonDelete.Enabled = true;
            _xmlController.ButtonShowEdit.Enabled = true;
            _xmlController.DisableControl(false);
            _configController.InvokeConfiguration();
        }

        /// <summary>
        /// Applies the job to the family files of its library (the library as saved is the original).
        /// </summary>
        private void buttonModifyFamilies_Click(object sender, EventArgs e)
        {
            Families originalFamilies = FamiliesUtils.OpenFamiliesLibraryFromPath(_libraryFilePath, true);
            FamilyUtility.OpenAndModifyFamilies(bidBrowser.UserFamilies, originalFamilies, _uiApp, _originalFilePath, _libraryFilePath);
        }

        /// <summary>
        /// Opens the window on a saved job: its latest XML version when it has one, else its job file.
        /// </summary>
        public static FormModifyFamilies OpenSavedJob(UIApplication uiApp, SavedJob savedJob)
        {
            string jobDirectory = Path.GetDirectoryName(savedJob.JobOriginalFilePath);
            Families families = FamiliesUtils.OpenFamiliesLibraryFromPath(savedJob.JobOriginalFilePath, true);
            if (families == null)
            {
                return null;
            }
            TopFolder = Path.GetFileName(Path.GetDirectoryName(jobDirectory)) + "\\" + savedJob.JobName;
            JobName = savedJob.JobName;
            JobDirectory = jobDirectory;
            FormModifyFamilies form = new FormModifyFamilies(null, savedJob.JobName, families, uiApp);
            form.OriginalFilePath = savedJob.JobOriginalFilePath;
            form.LibraryFilePath = savedJob.OriginalFilePath;
            form.XmlInformation = families.XmlInformation;
            form.Text = form.Text + " - " + savedJob.JobName + ".xml";
            form.InitializeConfiguration();
            return form;
        }
    
        /// <summary>
        /// A new job on a library: asks for the library file and the job's name (a valid file name,
        /// asked again otherwise), creates the job (its folder in the jobs folder under the library's
        /// name, the job file, the saved-jobs entry) and opens the window on it.
        /// </summary>
        public static bool ShowForNewJob(UIApplication uiApp)
        {
            Families library = FamiliesUtils.OpenFamiliesLibraryChosenByUser(Localization.GetString("FormModifyFamilies"), out string libraryPath);
            if (library == null)
            {
                return false;
            }
            string jobName;
            while (true)
            {
                using (FormGetValue formGetValue = new FormGetValue(Localization.GetString("FormEnterModificationName"), typeof(string), Localization.GetString("labelEnterModificationName")))
                {
                    if (formGetValue.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                    jobName = formGetValue.ReturnValue.Trim();
                }
                if (FileNameUtils.IsFileNameValid(jobName, true))
                {
                    break;
                }
            }
            SavedJob savedJob = CreateJob(library, libraryPath, jobName);
            using (FormModifyFamilies form = OpenSavedJob(uiApp, savedJob))
            {
                form?.ShowDialog();
            }
            return true;
        }

        /// <summary>
        /// Writes the job file (the library's families under the job's name) in the jobs folder and
        /// lists the job among the saved jobs (once per name and file).
        /// </summary>
        public static SavedJob CreateJob(Families library, string libraryPath, string jobName)
        {
            string jobDirectory = Path.Combine(SBGlobalConstants.InitialDirectory, Path.GetFileNameWithoutExtension(libraryPath), jobName);
            Directory.CreateDirectory(jobDirectory);
            string jobFilePath = Path.Combine(jobDirectory, jobName + ".xml");
            ApplicationData.SerializeXmlWithPath(library, jobFilePath);
            SavedJob savedJob = new SavedJob(jobName, jobFilePath, libraryPath);
            SavedJobsData savedJobsData = SavedJobsData.GetExistingSavedJobs();
            if (!savedJobsData.SavedJobs.Any(j => j.JobName == jobName && j.JobOriginalFilePath == jobFilePath))
            {
                savedJobsData.SavedJobs.Add(savedJob);
                ApplicationData.SerializeXml(savedJobsData, SBGlobalConstants.File_SavedJobs);
            }
            return savedJob;
        }

        /// <summary>
        /// The saved jobs to pick one from (with their history and Delete); null when there are none
        /// or none was picked.
        /// </summary>
        public static SavedJob SelectSavedJob()
        {
            DataTable savedJobsTable = FormSelectItem.FormDataTableForSavedJobsForFormSelectItem(SavedJobsData.GetExistingSavedJobs());
            if (savedJobsTable == null || savedJobsTable.Rows.Count == 0)
            {
                return null;
            }
            Dictionary<string, DataTable> categories = new Dictionary<string, DataTable> { { Localization.GetString("globalCaptionSavedJobs"), savedJobsTable } };
            using (FormSelectItem formSelectItem = new FormSelectItem(categories, savedJobsTable.Clone().DefaultView, Localization.GetString("FormSelectItem"), DataGridViewSelectionMode.FullRowSelect,
                       new bool[9] { false, false, false, false, true, true, true, true, true }, new int[9] { 10, 10, 10, 10, 50, 160, 120, 120, 180 },
                       new string[9] { SBGlobalConstants.ColumnName_SavedJob, SBGlobalConstants.ColumnName_FullPath, SBGlobalConstants.ColumnName_JobFolder, SBGlobalConstants.ColumnName_OriginailFilePath, " ", SBGlobalConstants.ColumnName_OriginalFileName, SBGlobalConstants.ColumnName_Name, SBGlobalConstants.ColumnName_Date, SBGlobalConstants.ColumnName_ModificationRunDate }))
            {
                formSelectItem.ButtonShowHistory.Visible = true;
                if (formSelectItem.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                DataGridViewRow row = formSelectItem.dataGrid.GetDataGridViewRows().FirstOrDefault(r => r.Cells[SBGlobalConstants.ColumnName_Select].Value is bool selected && selected)
                                      ?? formSelectItem.dataGrid.GetSelectedRows().FirstOrDefault();
                return row?.Cells[SBGlobalConstants.ColumnName_SavedJob].Value as SavedJob;
            }
        }

        /// <summary>
        /// The window on a saved job picked from the list of saved jobs.
        /// </summary>
        public static bool ShowForSavedJob(UIApplication uiApp)
        {
            SavedJob savedJob = SelectSavedJob();
            if (savedJob == null)
            {
                return false;
            }
            using (FormModifyFamilies form = OpenSavedJob(uiApp, savedJob))
            {
                form?.ShowDialog();
            }
            return true;
        }
    }
}
