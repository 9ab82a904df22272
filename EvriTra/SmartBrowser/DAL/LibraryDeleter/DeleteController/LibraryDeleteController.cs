/*
 * Deletes the files tied to a stored library: its saved modification jobs with their folders, and
 * the PNG and DWFX files that belong to given families. Each method reports through the injected
 * message dialog service. When deleteAllElements is true, the success dialog is suppressed, but
 * the nothing-found dialog still appears. The two counters are shared fields that the PNG and DWF
 * methods reset at the start of each call, so their values describe only the most recent call.
 */
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Wpf.Extensions.Base;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;
using System.IO;
using EvriTra.SmartBrowser.DAL.LibraryDeleter.Interface;


namespace EvriTra.SmartBrowser.DAL.LibraryDeleter.DeleteController
{
    public class LibraryDeleteController : ViewModelBase, ILibraryDeleteController
    {
        private IMessageDialogService _messageService;
        private SelectItemVM _selectItemVm;
        private SavedJobsData _savedJobsData;
        /// <summary>
        /// _allCount is the number of candidate files on disk and _successCount the number deleted,
        /// and together they form the "deleted/total" text of the success dialog.
        /// </summary>
        private int _allCount;
        private int _successCount;

        /// <summary>
        /// Custom property.
        /// </summary>
        public SelectItemVM SelectItemVm
        {
            get { return _selectItemVm; }
            set { SetProperty(ref _selectItemVm, value); }
        }

        /// <summary>
        /// Custom property.
        /// </summary>
        public SavedJobsData SavedJobsData
        {
            get { return _savedJobsData; }
            set { SetProperty(ref _savedJobsData, value); }
        }

        /// <summary>
        /// Custom constructor.
        /// </summary>
        public LibraryDeleteController(IMessageDialogService messageService, SelectItemVM selectItemVm,
            SavedJobsData savedJobsData)
        {
            _messageService = messageService;
            _selectItemVm = selectItemVm;
            _savedJobsData = savedJobsData;
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        public void DeleteModificationFiles(string storageLibName, bool deleteAllElements)
        {
            // Each matching job overwrites these, so after the loop they hold the last match's
            // folders.
            string modOrigFilePath = string.Empty;
            string repoRoot = string.Empty;

            // Saved jobs are reloaded from storage here, not taken from the injected SavedJobsData
            // property.
            SavedJobsData savedJobs = SavedJobsData.GetExistingSavedJobs();
            List<SavedJob> modificationJobs = new List<SavedJob>();

            //Gets the modification files.
            foreach (SavedJob job in savedJobs.SavedJobs)
            {
                // The match is by exact, case-sensitive file name: storage name "Doors" matches
                // only a job whose OriginalFileName is "Doors.xml".
                if (job.OriginalFileName.Equals(storageLibName + ".xml"))
                {
                    modOrigFilePath = Path.GetDirectoryName(job.JobOriginalFilePath);
                    repoRoot = Path.GetDirectoryName(modOrigFilePath);
                    modificationJobs.Add(job);
                }
            }


            //Deletes the modification files.
            if (modificationJobs.Count > 0)
            {
                // Matches are gathered into a separate list first, because removing from
                // savedJobs.SavedJobs inside the first loop would change the collection being
                // enumerated.
                foreach (SavedJob modJob in modificationJobs)
                {
                    savedJobs.SavedJobs.Remove(modJob);
                    SavedJobsData.DeleteAllTopFilesofSavedJob(Path.GetDirectoryName(modJob.JobOriginalFilePath), modJob.JobName);
                    // The whole saved-jobs file is rewritten after each removal, so the stored
                    // list reflects every job handled before a later step throws.
                    ApplicationData.SerializeXml(savedJobs, EvriTra.Revit.SmartBrowser.SBGlobalConstants.File_SavedJobs);
                }
                // Only the repoRoot taken from the last matching job is removed, recursively,
                // after all of the job files are gone.
                Directory.Delete(repoRoot, true);

                if (!deleteAllElements)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                        string.Format(SmartBrowserMui.GetString("messageSuccessfullyDeletedAllModificationFilesForLibrary"),
                            storageLibName));
                }
            }
            else
            {
                // With no matching job nothing is deleted, and this dialog appears whatever
                // deleteAllElements is.
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    string.Format(SmartBrowserMui.GetString("messageModificationsDoesNotExistForThisLibrary"), storageLibName));
            }
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        public void DeletePNGFiles(string extraFilesLoc, bool deleteAllElements, IEnumerable<oFamily> families)
        {
            DirectoryInfo Folder = new DirectoryInfo(extraFilesLoc);

            _successCount = 0;
            // The total counts PNGs in all subfolders, but the loop below only sees top-level
            // files. For example, 3 matches at the top level plus 2 PNGs in subfolders give "3/5".
            _allCount = Directory.GetFiles(extraFilesLoc, "*.png",
                SearchOption.AllDirectories).Length;
            foreach (FileInfo file in Folder.GetFiles())
            {
                foreach (oFamily fam in families)
                {
                    // The extension test is case-sensitive, so a file ending ".PNG" is never
                    // deleted here.
                    if (file.Extension == ".png")
                    {
                        // The built path must equal fam.PNGPath as an exact string. The break
                        // stops the search at the first matching family, so each file is deleted
                        // and counted once.
                        if (extraFilesLoc + "\\" + file == fam.PNGPath)
                        {
                            file.Delete();
                            _successCount++;
                            break;
                        }
                    }
                }
            }

            // Any positive count counts as success, even when fewer files were deleted than
            // _allCount.
            if (_successCount > 0)
            {
                if (!deleteAllElements)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                        string.Format(SmartBrowserMui.GetString("messagePNGFilesDeletedSuccessfully"),
                            _successCount + "/" + _allCount));
                }
            }
            else
            {
                // This dialog appears whatever deleteAllElements is, so zero matches are always
                // reported.
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    SmartBrowserMui.GetString("messagePNGFilesNotFound"));
            }
        }


        /// <summary>
        /// Custom method.
        /// </summary>
        public void DeleteDWFFiles(string extraFilesLoc, bool deleteAllElements, IEnumerable<oFamily> families)
        {
            DirectoryInfo Folder = new DirectoryInfo(extraFilesLoc);

            _successCount = 0;
            // Works like the PNG method, but for ".dwfx" files and DWFXPath, with the same
            // subfolder counting and case-sensitive extension test.
            _allCount = Directory.GetFiles(extraFilesLoc, "*.dwfx",
                SearchOption.AllDirectories).Length;
            foreach (FileInfo file in Folder.GetFiles())
            {
                foreach (oFamily fam in families)
                {
                    if (file.Extension == ".dwfx")
                    {
                        // An exact string match with the family's DWFXPath is needed, and the
                        // break keeps each file to a single deletion and count.
                        if (extraFilesLoc + "\\" + file == fam.DWFXPath)
                        {
                            file.Delete();
                            _successCount++;
                            break;
                        }
                    }
                }
            }

            if (_successCount > 0)
            {
                if (!deleteAllElements)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                        string.Format(SmartBrowserMui.GetString("messageDWFFilesDeletedSuccessfully"),
                            _successCount + "/" + _allCount));
                }
            }
            else
            {
                // Shown whenever no DWFX file matched, regardless of deleteAllElements.
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    SmartBrowserMui.GetString("messageDWFFilesNotFound"));
            }
        }
    }
}
