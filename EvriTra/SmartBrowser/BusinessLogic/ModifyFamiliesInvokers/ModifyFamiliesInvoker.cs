/*
 * Starts modification jobs for a set of families picked from a library. A new job asks for a job
 * name and refills a copy of the library's XML header info. It then saves the chosen families to a
 * job XML file, registers the job in the saved-jobs data and opens the modification form on the
 * reloaded file. Adding to an existing job lets the user pick a saved job and writes any families
 * not yet present into the job file and its backup files. The modification form receives its data
 * through static properties and global folder paths that are assigned before it is constructed,
 * and any exception ends in a message dialog.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.GetValueViews;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.Common.Excecutors.Interfaces;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.ElementExtentions;
using EvriTra.Global;
using EvriTra.Repository.Repositories;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.Revit.Extentions.Common.Forms;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering;
using EvriTra.SmartBrowser.BusinessLogic.ModifyFamilies;
using EvriTra.SmartBrowser.DAL.FamilyManagers;
using EvriTra.SmartBrowser.DAL.XmlInformationReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Models.FamilyLibrary.Comparers;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Utilities.WebUtils;
using Autodesk.Revit.UI;
using Prism.Events;

namespace EvriTra.SmartBrowser.BusinessLogic.ModifyFamiliesInvokers;

public class ModifyFamiliesInvoker : IModifyFamiliesInvoker
{
    private IEventAggregator _eventAggregator;

    private IExecutor<System.Action> _taskExecutor;

    /// <summary>
    /// Supplies UiApp and the DocH of the LibraryElements built in the constructor.
    /// </summary>
    private DocumentContainer _docH;

    private IMessageDialogService _messageDialogService;

    private IProgressReportService _progressDialogService;

    private IXmlInformationProvider _xmlInfoFiller;

    private FamiliesXmlLibraryRepositoryFactory _familiesXmlLibraryRepositoryFactory;

    /// <summary>
    /// The constructor always overwrites this default with its browserType argument.
    /// </summary>
    private SmartBrowserType _browserType = SmartBrowserType.Revit;

    /// <summary>
    /// Assigned to FormModifyFamilies.LibraryElements before each modification form is created.
    /// </summary>
    public LibraryElements LibraryElements { get; set; }

    public DataConverter DataConverter { get; set; }

    public UIApplication UiApp { get; set; }

    public ModifyFamiliesInvoker(SmartBrowserType browserType, DocumentContainer docH, IEventAggregator eventAggregator, IExecutor<System.Action> taskExecutor, IMessageDialogService messageDialogService, IProgressReportService progressDialogService, IXmlInformationProvider xmlInfoFiller, FamiliesXmlLibraryRepositoryFactory familiesXmlLibraryRepositoryFactory)
    {
        _browserType = browserType;
        _docH = docH;
        UiApp = _docH.UiApp;
        _eventAggregator = eventAggregator;
        _taskExecutor = taskExecutor;
        _messageDialogService = messageDialogService;
        _progressDialogService = progressDialogService;
        _xmlInfoFiller = xmlInfoFiller;
        _familiesXmlLibraryRepositoryFactory = familiesXmlLibraryRepositoryFactory;
        // Builds a LibraryElements that shares the document container and the message and progress
        // services given to this invoker.
        if (LibraryElements == null)
        {
            LibraryElements = new LibraryElements
            {
                DocH = _docH,
                MessageDialogService = _messageDialogService,
                ProgressDialogService = _progressDialogService
            };
        }

        if (DataConverter == null)
        {
            DataConverter = new DataConverter();
        }
    }

    /// <summary>
    /// Opens a new job on the given families after checking the library's XML version and asking
    /// for a job name. Returning at any prompt leaves no files written.
    /// </summary>
    public void InvokeNewJob(LibraryLocation libLocation, Families familiesRepository, IEnumerable<oFamily> families)
    {
        try
        {
            // Entries that oFamilyByPathComparer treats as equal are kept once; if none remain,
            // the method does nothing.
            var list = families.Select((oFamily x) => x).Distinct(new oFamilyByPathComparer()).ToList();
            if (!list.IsNullOrEmptyIList())
            {
                // An old-version library XML stops the method with a message before any name is
                // requested.
                if (CommonFunctions.CheckIfXmlIsOldVersion(familiesRepository.XmlInformation))
                {
                    _messageDialogService.ShowOkDialog(CurrentComponent.Component.DisplayName, string.Format(SmartBrowserMui.GetString("messageOldVersion"), libLocation.StorageLocation, CurrentComponent.Component.DisplayName));
                    return;
                }

                string jobName = string.Empty;
                GetValue getValue;
                // Repeats the name prompt. Cancel returns, an empty name offers a retry (OK) or
                // quit (Cancel), a valid file name leaves the loop, and an invalid one silently
                // shows the prompt again.
                while (true)
                {
                    getValue = new GetValue();
                    ((System.Windows.Window)getValue).Title = SmartBrowserMui.GetString("FormEnterModificationName");
                    ((System.Windows.Controls.ContentControl)getValue.labelValue).Content = SmartBrowserMui.GetString("labelEnterModificationName");
                    ((System.Windows.Window)getValue).WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                    if (!((System.Windows.Window)getValue).ShowDialog().GetValueOrDefault())
                    {
                        return;
                    }

                    // Sent on every OK press, including presses with empty or invalid names.
                    Ga4Helper.SendSuccessEventToGa("ModificationNameOkCmd", "None");
                    if (string.IsNullOrEmpty(getValue.UserValue))
                    {
                        if (_messageDialogService.ShowOkCancelDialog(CurrentComponent.Component.DisplayName, SmartBrowserMui.GetString("labelEnterModificationName")) == MessageDialogResult.OK)
                        {
                            continue;
                        }

                        return;
                    }

                    if (FileNameUtils.IsFileNameValid(getValue.UserValue))
                    {
                        break;
                    }
                }

                // Works on a duplicate so the library's own XmlInformation is not edited, and
                // clears person and description fields before the provider fills them. A null
                // result from the provider ends the method without saving.
                XmlInformation xmlInformation = XMLInformationUtils.DublicateXMLInformation(familiesRepository.XmlInformation);
                xmlInformation.PersonModified = string.Empty;
                xmlInformation.ModificationDescription = string.Empty;
                xmlInformation.ShortDescription = string.Empty;
                xmlInformation.ModificationDescription = string.Empty;
                XmlInformation xmlInformation2 = _xmlInfoFiller.Provide(new XmlInformationProviderArgs(xmlInformation));
                if (xmlInformation2 != null)
                {
                    SavedJobsData existingSavedJobs = SavedJobsData.GetExistingSavedJobs();
                    jobName = getValue.UserValue;
                    // The loop above only breaks with a non-empty, valid name, so this check holds
                    // once reached.
                    if (!string.IsNullOrEmpty(jobName))
                    {
                        Families families2 = new Families();
                        families2.Family = list;
                        string lib_Name = Path.GetFileNameWithoutExtension(libLocation.StorageLocation);
                        // Job layout is InitialDirectory\<library file name>\<job>\<job>.xml; e.g.
                        // library C:\Libs\Doors.xml and job Test give
                        // InitialDirectory\Doors\Test\Test.xml.
                        string path = Path.Combine(SBGlobalConstants.InitialDirectory, lib_Name);
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }

                        string text = jobName + ".xml";
                        path = Path.Combine(path, jobName);
                        string name = Path.Combine(path, text);
                        bool newFile = true;
                        // A saved job with the same name and file path asks whether to overwrite.
                        // No returns, while Yes deletes the whole job folder recursively and marks
                        // the job as not new so its saved-jobs entry is not added twice.
                        if (!(existingSavedJobs?.SavedJobs).IsNullOrEmptyIList() && existingSavedJobs.SavedJobs.Find((SavedJob s) => s.JobName == jobName && s.JobOriginalFilePath == name) != null)
                        {
                            if (_messageDialogService.ShowYesNoDialog(CurrentComponent.Component.DisplayName, string.Format(SmartBrowserMui.GetString("messageJobAlreadyExists"), jobName)) == MessageDialogResult.No)
                            {
                                return;
                            }

                            newFile = false;
                            Directory.Delete(Path.GetDirectoryName(name), recursive: true);
                        }

                        // Recreates the job folder, which is needed after the recursive delete
                        // above.
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }

                        LibraryLocation libraryLocation = new LibraryLocation(name);
                        IRepository<Families> repository = _familiesXmlLibraryRepositoryFactory.Construct(libraryLocation);
                        families2.XmlInformation = xmlInformation2;
                        // Saves and then reloads, so the form is built from what the repository
                        // actually wrote.
                        repository.Save(families2);
                        families2 = repository.Load();
                        // The recorded source is OriginalStorageLocation when it is set and the
                        // file exists. Otherwise, for remote storage it is the storage directory
                        // (after URLUtils.RTrim) plus ID plus "/xml", and for other storage it is
                        // StorageLocation.
                        string text2 = (string.IsNullOrEmpty(libLocation.OriginalStorageLocation) || !System.IO.File.Exists(libLocation.OriginalStorageLocation)) ? ((libLocation.StorageType != LibraryStorageType.Remote) ? libLocation.StorageLocation : (URLUtils.RTrim(libLocation.StorageDirectory) + libLocation.ID + "/xml")) : libLocation.OriginalStorageLocation;
                        SavedJob item = new SavedJob(jobName, name, text2);
                        // Only new jobs are appended and persisted to File_SavedJobs; an
                        // overwritten job keeps its existing entry.
                        if (newFile)
                        {
                            existingSavedJobs.SavedJobs.Add(item);
                            ApplicationData.SerializeXml(existingSavedJobs, SBGlobalConstants.File_SavedJobs);
                        }

                        bool isMultiConfig = false;
                        string text3 = Path.GetFileNameWithoutExtension(libLocation.StorageLocation);
                        string text4 = jobName + ".xml";
                        FormModifyFamilies.TopFolder = Path.GetFileNameWithoutExtension(libLocation.StorageLocation) + "\\" + jobName;
                        FormModifyFamilies.JobName = jobName;
                        // A library file name that splits on '-' into exactly six parts, e.g.
                        // a-b-c-d-e-f, is treated as multi-config. The window title then gets
                        // "/a-b-c-d-e-f", and that name is selected in the XmlController after
                        // configuration.
                        string[] array = text3.Split('-');
                        if (array != null && array.Count() == 6)
                        {
                            text4 = text4 + "/" + text3;
                            isMultiConfig = true;
                        }

                        // These paths, like the FormModifyFamilies static properties around them,
                        // are global values assigned before the form is constructed and shown.
                        SBGlobalConstants.Folder_CurrentMultiConfig = FormModifyFamilies.TopFolder + "\\" + SBGlobalConstants.Folder_MultiConfig;
                        SBGlobalConstants.Folder_CurrentSortFilter = FormModifyFamilies.TopFolder + "\\" + SBGlobalConstants.Folder_SortFilter;
                        FormModifyFamilies.DataConverter = DataConverter;
                        FormModifyFamilies.LibraryElements = LibraryElements;
                        // The form gets this invoker, the job name and the reloaded families
                        // rather than the original list.
                        FormModifyFamilies formModifyFamilies = new FormModifyFamilies(this, jobName, families2);
                        formModifyFamilies.OriginalFilePath = name;
                        formModifyFamilies.bidBrowser.OriginalFilePath = name;
                        FormModifyFamilies.JobDirectory = path;
                        ((Control)(object)formModifyFamilies).Text = ((Control)(object)formModifyFamilies).Text + " - " + text4;
                        formModifyFamilies.XmlInformation = xmlInformation2;
                        // Configuration runs before the multi-config selection, which checks
                        // XmlController after this call.
                        formModifyFamilies.InitializeConfiguration();
                        if (isMultiConfig && formModifyFamilies.XmlController != null)
                        {
                            formModifyFamilies.XmlController.SetSelected(text3);
                        }

                        ((Control)(object)formModifyFamilies.bidBrowser.buttonDrawTable).Visible = false;
                        ((Form)formModifyFamilies).ShowDialog();
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any exception, including those from file and directory operations, is shown by
            // message and not rethrown.
            _messageDialogService.ShowOkDialog(CurrentComponent.Component.DisplayName, ex.Message);
        }
    }

    /// <summary>
    /// Adds the given families to an existing saved job chosen by the user, or starts a new job
    /// when there are no saved jobs.
    /// </summary>
    public void InvokeElementAdditionToExistingJob(LibraryLocation libLocation, Families familiesRepository, IEnumerable<oFamily> families1)
    {
        try
        {
            Dictionary<string, System.Data.DataTable> dictionary = new Dictionary<string, System.Data.DataTable>();
            // With no saved jobs the call turns into InvokeNewJob with the same arguments.
            System.Data.DataTable dataTable = FormSelectItem.FormDataTableForSavedJobsForFormSelectItem(SavedJobsData.GetExistingSavedJobs());
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                dictionary.Add(SmartBrowserMui.GetString("globalCaptionSavedJobs"), dataTable);
            }
            else
            {
                InvokeNewJob(libLocation, familiesRepository, families1);
                return;
            }

            // Deduplicated the same way as in InvokeNewJob; an empty result ends the method before
            // any dialog.
            List<oFamily> list = families1.Select((oFamily x) => x).Distinct(new oFamilyByPathComparer()).ToList();
            if (list.IsNullOrEmptyIList())
            {
                return;
            }

            // Gives the selection view its nine-column schema. The nine-entry arrays passed with
            // it hold visibility, width and header per column, so the first four columns are
            // hidden and the last five are shown. The table is disposed once the form has been
            // constructed.
            System.Data.DataTable dataTable2 = new System.Data.DataTable();
            dataTable2.Columns.Add(SBGlobalConstants.ColumnName_SavedJob, typeof(SavedJob));
            dataTable2.Columns.Add(SBGlobalConstants.ColumnName_FullPath, typeof(string));
            dataTable2.Columns.Add(SBGlobalConstants.ColumnName_JobFolder, typeof(string));
            dataTable2.Columns.Add(SBGlobalConstants.ColumnName_OriginailFilePath, typeof(string));
            dataTable2.Columns.Add(SBGlobalConstants.ColumnName_Select, typeof(bool));
            dataTable2.Columns.Add(SBGlobalConstants.ColumnName_OriginalFileName, typeof(string));
            dataTable2.Columns.Add(SBGlobalConstants.ColumnName_JobName, typeof(string));
            dataTable2.Columns.Add(SBGlobalConstants.ColumnName_Date, typeof(string));
            dataTable2.Columns.Add(SBGlobalConstants.ColumnName_ModificationRunDate, typeof(string));
            FormSelectItem formSelectItem = new FormSelectItem(dictionary, dataTable2.DefaultView, SmartBrowserMui.GetString("FormSelectItem"), DataGridViewSelectionMode.FullRowSelect, new bool[9] { false, false, false, false, true, true, true, true, true }, new int[9] { 10, 10, 10, 10, 50, 160, 120, 120, 180 }, new string[9] { SBGlobalConstants.ColumnName_SavedJob, SBGlobalConstants.ColumnName_FullPath, SBGlobalConstants.ColumnName_JobFolder, SBGlobalConstants.ColumnName_OriginailFilePath, " ", SBGlobalConstants.ColumnName_OriginalFileName, SBGlobalConstants.ColumnName_Name, SBGlobalConstants.ColumnName_Date, SBGlobalConstants.ColumnName_ModificationRunDate });
            dataTable2.Dispose();
            ((Control)(object)formSelectItem.ButtonDelete).Visible = false;
            // Delete is hidden and the category combo is disabled, leaving the dialog only for
            // picking a job.
            if (formSelectItem.ComboBoxSelectItemCategory != null)
            {
                ((Control)(object)formSelectItem.ComboBoxSelectItemCategory).Enabled = false;
            }

            if (((Form)formSelectItem).ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string text = string.Empty;
            string text2 = string.Empty;
            _ = string.Empty;
            _ = string.Empty;
            // Only the first row whose Select cell is true is used; a row that throws while
            // reading its cells is skipped and the next selected row is tried.
            foreach (DataGridViewRow row in formSelectItem.dataGrid.GetDataGridViewRows().Where((DataGridViewRow w) => (bool)w.Cells[SBGlobalConstants.ColumnName_Select].Value).ToList())
            {
                try
                {
                    text = row.Cells[SBGlobalConstants.ColumnName_FullPath].Value as string;
                    text2 = row.Cells[SBGlobalConstants.ColumnName_JobFolder].Value as string;
                    _ = row.Cells[SBGlobalConstants.ColumnName_JobName].Value;
                    _ = row.Cells[SBGlobalConstants.ColumnName_OriginailFilePath].Value;
                    break;
                }
                catch
                {
                }
            }

            // If no selected row gave a full path, nothing is written and no message is shown.
            if (!string.IsNullOrEmpty(text))
            {
                List<string> allBackUpFiles = new List<string>();
                // The job file itself is added after the job folder's backup files, so every copy
                // gets the same additions.
                allBackUpFiles = SavedJobsData.GetAllBackUpFiles(text2);
                if (allBackUpFiles == null)
                {
                    allBackUpFiles = new List<string>();
                }

                allBackUpFiles.Add(text);
                int num = 0;
                bool flag = false;
                // For each existing file, families whose Path is absent from that file are
                // appended and saved. Load or save failures are ignored per file. num holds the
                // count from the last file that had additions, and flag becomes true once any save
                // succeeds. E.g. three chosen families, one already present, give num = 2.
                foreach (string item in allBackUpFiles)
                {
                    if (InputOutputUtilities.FileExists(item))
                    {
                        Families familiesTmp = new Families();
                        try
                        {
                            LibraryLocation libraryLocation = new LibraryLocation(item);
                            IRepository<Families> repository = _familiesXmlLibraryRepositoryFactory.Construct(libraryLocation);
                            familiesTmp = repository.Load();
                            if (familiesTmp != null)
                            {
                                List<oFamily> list2 = list.FindAll((oFamily o1) => !familiesTmp.Family.Any((oFamily o2) => o2.Path == o1.Path));
                                if (!list2.IsNullOrEmptyIList())
                                {
                                    num = list2.Count();
                                    familiesTmp.Family.AddRange(list2);
                                    try
                                    {
                                        repository.Save(familiesTmp);
                                        if (!flag)
                                        {
                                            flag = true;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }

                if (flag)
                {
                    // Picks the plural message when num is above one and the singular one
                    // otherwise. When no file gained families, the "already added" message names
                    // the job file.
                    if (num > 1)
                    {
                        _messageDialogService.ShowOkDialog(CurrentComponent.Component.DisplayName, string.Format(SmartBrowserMui.GetString("messageElementsAddedSuccessfully"), num));
                    }
                    else
                    {
                        _messageDialogService.ShowOkDialog(CurrentComponent.Component.DisplayName, string.Format(SmartBrowserMui.GetString("messageElementAdded"), num));
                    }
                }
                else
                {
                    _messageDialogService.ShowOkDialog(CurrentComponent.Component.DisplayName, string.Format(SmartBrowserMui.GetString("messageElementsAlreadyIsAdded"), Path.GetFileName(text)));
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any unhandled exception is reported by message, as in InvokeNewJob.
            _messageDialogService.ShowOkDialog(CurrentComponent.Component.DisplayName, ex.Message);
        }
    }
}
