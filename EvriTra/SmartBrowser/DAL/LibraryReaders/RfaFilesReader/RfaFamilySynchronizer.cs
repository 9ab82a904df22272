/*
 * Brings a stored family library in line with the files on disk. It loads the library through the
 * repository factory and drops entries whose files are gone. It then re-reads each loadable family
 * that still exists and rebuilds system-family entries from .rvt and .rte files. Provide runs the
 * whole pass and then saves and reports, using the progress, message and report services of the
 * base reader. _whenToSerialize, prepared by CorrectWhenToSerialize and advanced by
 * _addToWhenToSerialize, marks the indexes where intermediate saves happen.
 * CheckIfThumbnailUpdateNeeded tells UpdateFamily whether a preview must be regenerated.
 */
using EvriTra.CommonControls.UI.ReportViews;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Common.UI;
using EvriTra.SmartBrowser.Models;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.SmartBrowser.Models.Interfaces;
using EvriTra.Utilities;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.Utilities.Comparers;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.SmartBrowser.DAL.Utilities;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Repository.Data.Factory;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.ElementExtentions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WinForms = System.Windows.Forms;
using WebUtils = EvriTra.Utilities.WebUtils;
using AppDomainUtils = EvriTra.Utilities.AppDomainUtils;
using FamilyUtility = EvriTra.Revit.SmartBrowser.ParameterUtils.FamilyUtility;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    public class RfaFamilySynchronizer : RfaFamilyReader, IDisposable
    {
        /// <summary>
        /// Everything is passed to the base reader. reportService is optional; when it is null, a
        /// summary dialog replaces the report view at the end.
        /// </summary>
        public RfaFamilySynchronizer(DocumentContainer docH, IMessageDialogService messageService, IProgressReportService progressService, IFamiliesXmlLibraryRepositoryFactory repositoryFactory, LibraryManager libraryManager,EvriTra.CommonControls.UI.ReportService.IReportService reportService = null) : base(docH, messageService, progressService, repositoryFactory,libraryManager,reportService)
        {
        }
        
        public override RfaReaderResult Provide (RfaReaderArgs args)
        {
            // The result starts as Failed. It becomes Success at the end only if no step set
            // Canceled or Success first. An exception caught below leaves whatever state was set
            // before it.
            RfaReaderResult result = new RfaReaderResult(ReadStatus.Failed);

            try
            {
                if (args != null)
                {
                    // The value is copied only when Create3DDwf is true, so a false value never
                    // clears an already set Create3DDwfOnSynchronization.
                    if (args.Config?.Create3DDwf == true)
                    {
                        try
                        {
                            args.Config.Create3DDwfOnSynchronization = args.Config.Create3DDwf;
                        }
                        catch 
                        {

                        }
                    }
                }

                // When args is null, the code fails here in the outer try, which logs the error
                // and returns Failed.
                var librariesRepo = _repositoryFactory.Construct(args.LibLocation);

                Families lib = librariesRepo.Load();

                // The pass continues only when the library loaded and has at least one family;
                // otherwise no UI is shown and the result stays Failed.
                if (!lib?.Family.IsNullOrEmptyIList() ?? false)
                {
                    AssignHandlers();

                    List<SimpleReportItemViewModel> reportList = new List<SimpleReportItemViewModel>();

                    lib.XmlInformation = args.XmlInfo;

                    // totalCount includes system families and null slots. totalVisibleCount counts
                    // only non-null, non-system entries and is the denominator in the progress
                    // text and the summary.
                    var totalCount = lib.Family.Count;

                    var totalVisibleCount = lib.Family.Where(f=> f?.SystemFamily == false).Count();

                    int UpdateCount = 0, toDeleteCount = 0,systemFamilyCount = 0;

                    // This object reads the individual families. It gets the count, the parent
                    // folder of FamiliesDir, FamiliesDir itself, the extra-files folder and the
                    // progress service.
                    var libFamilies = new FamilyUtility(_docH.UiApp);

                    libFamilies.Count = totalCount;

                    libFamilies.RootFolder = Path.GetDirectoryName(args.FamiliesDir);

                    libFamilies.RootPath = args.FamiliesDir;

                    libFamilies.PngDwfxLocation = args.ExtraFilesDirectory;

                    libFamilies.ProgressService = _progressService;

                    _progressService.Show(SmartBrowserMui.GetString("messageReadingData"), isMarquee: true, owner: new RevitOwnerWindowHandler());
                    _progressService.BringToFront();
                    _progressService.ProgressMarque();

                    _progressService.ShowCancelButton();

                    // Must run before the update loop, which compares each index with
                    // _whenToSerialize.
                    CorrectWhenToSerialize(totalCount, args.LibLocation);

                    bool libraryWasUpdated = false;
                    bool hasNoWritePermissionsInFolder = false;
                    bool canceledByUser = false;

                    List<string> noWritePermissionPaths = new List<string>();
                    List<string> checkedPaths = new List<string>();

                    int deletedCount = 0;

                    List<oFamily> notFoundInFileSystem = new List<oFamily>(); 
                    
                    // The first pass only records entries whose family file is missing. For a
                    // cloud library, a URL path is replaced by the local path built from its last
                    // segment and FamiliesDir.
                    for (int i = 0; i < totalCount; i++)
                    {
                        if (lib.Family[i] != null)
                        {
                            reportList.Add(new SimpleReportItemViewModel(SmartBrowserMui.GetString("messageElementsinLibrary"), lib.Family[i].DisplayName, ""));

                            var families_rfaPath = lib.Family[i].Path;

                            if (args.LibLocation.StorageType == LibraryStorageType.Cloud && WebUtils.URLUtils.IsValidURL(families_rfaPath))
                            {
                                families_rfaPath = InputOutputUtilities.GetFilePath(WebUtils.URLUtils.LastPart(families_rfaPath), args.FamiliesDir);
                            }

                            if (!families_rfaPath.FileExistsCaseSensitive())
                            {
                                // An entry is recorded once even if the same object appears twice.
                                if (!notFoundInFileSystem.Contains(lib.Family[i]))
                                {
                                    notFoundInFileSystem.Add(lib.Family[i]);
                                }
                            }
                        }
                    }

                    var continueToUpdate = true;

                    if (!notFoundInFileSystem.IsNullOrEmptyIList())
                    {
                        // deletedCount counts the recorded entries. The RemoveAll below drops
                        // every entry with the same Path, so the list can shrink by more than
                        // this.
                        deletedCount = notFoundInFileSystem.Count;

                        foreach (var notFoundFamily in notFoundInFileSystem)
                        {
                            if (args.Config.DeleteBackupsOnSynchronization)
                            {
                                FamilyUtility.DeleteBackupFiles(notFoundFamily.Path);
                            }

                            var pngPath = notFoundFamily.PNGPath;

                            var dwfPath = notFoundFamily.DWFXPath;

                            // For a cloud library, previews are deleted from ExtraFilesDirectory
                            // under the URL's last segment instead of at the stored path.
                            if (args.LibLocation.StorageType == LibraryStorageType.Cloud)
                            {
                                pngPath = $"{args.ExtraFilesDirectory}\\{WebUtils.URLUtils.LastPart(pngPath)}";

                                dwfPath = $"{args.ExtraFilesDirectory}\\{WebUtils.URLUtils.LastPart(dwfPath)}";
                            }

                            pngPath.DeleteFile();

                            dwfPath.DeleteFile();

                            lib.Family.RemoveAll(a => a.Path == notFoundFamily.Path);

                            libraryWasUpdated = true;

                            reportList.Add(new SimpleReportItemViewModel(SmartBrowserMui.GetString("messageRemovedNonexistentFamiliesfromLibrary"), notFoundFamily.DisplayName, ""));
                        }

                        // When the number of missing entries equals the original count, the
                        // emptied library is saved at once. The pass then ends as Success,
                        // skipping the update loop and the system-file scan.
                        if (deletedCount == totalCount)
                        {
                            librariesRepo.Save(lib);

                            _progressService.Hide(true);

                            // The dialog is suppressed for requests carrying SystemRequestFlag.
                            if (!args.LibrarySynchronizationStatus.HasFlag(LibraryStatus.SystemRequestFlag))
                            {
                                _messageService.ShowOkDialog(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), string.Format(SmartBrowserMui.GetString("messageRemovedElementsFromLibrary"), deletedCount, totalCount));

                            }
                            continueToUpdate = false;
                            result = new RfaReaderResult(ReadStatus.Success);
                        }

                        // totalCount is refreshed so the update loop indexes only the remaining
                        // entries.
                        totalCount = lib.Family.Count;
                    }


                    // loadableCount numbers the loadable families as they are processed, giving
                    // progress text such as "3/40" against totalVisibleCount.
                    int loadableCount = 0;
                    if (continueToUpdate)
                    {
                        for (int i = 0; i < totalCount; i++)
                        {
                            if (lib.Family[i] != null)
                            {
                                if (!lib.Family[i].SystemFamily)
                                {
                                    loadableCount++;

                                    toDeleteCount++;
                                    var families_rfaPath = lib.Family[i].Path;

                                    if (args.LibLocation.StorageType == LibraryStorageType.Cloud && WebUtils.URLUtils.IsValidURL(families_rfaPath))
                                    {
                                        families_rfaPath = InputOutputUtilities.GetFilePath(WebUtils.URLUtils.LastPart(families_rfaPath), args.FamiliesDir);
                                    }

                                    // dwfPath is taken from PNGPath here. For cloud URLs it is
                                    // mapped into ExtraFilesDirectory, as in the removal step.
                                    var dwfPath = lib.Family[i].PNGPath;
                                    if (!String.IsNullOrEmpty(dwfPath) && args.LibLocation.StorageType == LibraryStorageType.Cloud && WebUtils.URLUtils.IsValidURL(dwfPath))
                                    {
                                        dwfPath = $"{args.ExtraFilesDirectory}\\{WebUtils.URLUtils.LastPart(dwfPath)}";
                                    }

                                    // Once the user answers Yes below, no further permission
                                    // checks or prompts happen during this pass.
                                    if (!hasNoWritePermissionsInFolder)
                                    {
                                        // Write permission is checked only when the preview is
                                        // empty or absent, that is, when one may have to be
                                        // written.
                                        if (string.IsNullOrEmpty(dwfPath) || (!string.IsNullOrEmpty(dwfPath) && !dwfPath.FileExistsCaseSensitive()))
                                        {
                                            var pathDirectory_ = Path.GetDirectoryName(families_rfaPath);

                                            // A folder that passes is remembered in checkedPaths
                                            // and never checked again. A failing folder is asked
                                            // about again for each family in it, unless the user
                                            // picks Yes.
                                            if (!checkedPaths.Contains(pathDirectory_))
                                            {
                                                if (!noWritePermissionPaths.Contains(pathDirectory_) && !AppDomainUtils.ApplicationData.CheckWritePermissionsInApplicationDataFolder(pathDirectory_))
                                                {
                                                    _progressService.Hide();

                                                    // Yes skips saving previews for the rest of the
                                                    // pass. Cancel ends the pass as Canceled. Any other
                                                    // answer resumes and may ask again.
                                                    switch (_messageService.ShowYesNoCancelDialog(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(),
                                                    $"{string.Format(SmartBrowserMui.GetString("messageNoPermissionsForSave"), pathDirectory_)}\n{SmartBrowserMui.GetString("messagePNGDWFWillNotBeSaved")}\n{SmartBrowserMui.GetString("messageSkipMessage")}"))
                                                    {
                                                        case MessageDialogResult.OkYes:
                                                            hasNoWritePermissionsInFolder = true;
                                                            break;
                                                        case MessageDialogResult.Cancel:
                                                            _progressService.Hide(canceledByUser: true);
                                                            canceledByUser = true;
                                                            result = new RfaReaderResult(ReadStatus.Canceled);
                                                            break;
                                                    }

                                                    if (canceledByUser)
                                                    {
                                                        // This break is outside the switch, so it leaves the
                                                        // update loop itself; the breaks inside the switch
                                                        // only leave the switch.
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        _progressService.Show();
                                                    }
                                                }
                                                else
                                                {
                                                    checkedPaths.Add(pathDirectory_);
                                                }
                                            }

                                        }
                                    }


                                    _progressService.BringToFront();

                                    // A family found neither as a local file nor by
                                    // URLUtils.FileExists is only noted in the progress text and
                                    // skipped. It still counts in loadableCount.
                                    if (!families_rfaPath.FileExistsCaseSensitive() && !WebUtils.URLUtils.FileExists(families_rfaPath))
                                    {
                                        _progressService.SetComment($"{SmartBrowserMui.GetString("messageReadingLoadableElements")} \n {loadableCount}/{totalVisibleCount} {families_rfaPath}\nFile not found");
                                        continue;
                                    }
                                    else
                                    {
                                        _progressService.SetComment($"{SmartBrowserMui.GetString("messageReadingLoadableElements")} \n {loadableCount}/{totalVisibleCount} - {families_rfaPath}");
                                    }

                                    bool updated = false;
                                    var family = lib.Family[i];

                                    // UpdateFamily receives the family by ref and may replace it.
                                    // The replacement is written back only when the call returns
                                    // true and the new value is not null. The call also gets the
                                    // library's creation date, the 3D DWF flag, whether the
                                    // thumbnail needs refreshing and the thumbnail setting.
                                    if (libFamilies.UpdateFamily(ref family, args.XmlInfo.DateCreated, args.Config.Create3DDwfOnSynchronization,
                                        CheckIfThumbnailUpdateNeeded(lib.Family[i], args), args.Config.UpdateThumbnailsOnSynchronization
                                        ))
                                    {
                                        if (family != null)
                                        {
                                            lib.Family[i] = family;
                                            UpdateCount++;
                                            updated = true;
                                            libraryWasUpdated = true;
                                            reportList.Add(new SimpleReportItemViewModel(SmartBrowserMui.GetString("messageModifiedFamiliesinLibrary"), family.DisplayName, ""));
                                        }
                                    }


                                    // Cancel is checked after each family. Breaking here leaves
                                    // canceledByUser false, so the system-file scan, final save
                                    // and summary below still run, and only the result becomes
                                    // Canceled.
                                    if (_progressService.WasTerminatedByUser())
                                    {
                                        _progressService.Hide(canceledByUser: true);
                                        result = new RfaReaderResult(ReadStatus.Canceled);
                                        break;
                                    }
                                    else
                                    {
                                        // At each threshold index, a save is attempted only if
                                        // this family was updated. The threshold then advances in
                                        // either case.
                                        if (i == _whenToSerialize)
                                        {
                                            int count_tries = 0;
                                            bool serializedSuccessfully = false;

                                            string lastErrorMessage = string.Empty;

                                            // Up to three attempts are made. Each exception keeps
                                            // its message and counts as one try.
                                            while (updated && !serializedSuccessfully && count_tries < 3)
                                            {
                                                try
                                                {
                                                    if (updated)
                                                    {
                                                        if (lib != null && lib.Family != null && lib.Family.Count > 0)
                                                        {
                                                            librariesRepo.Save(lib);
                                                            updated = false;
                                                            serializedSuccessfully = true;
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    lastErrorMessage = ex.Message;
                                                    count_tries++;
                                                    continue;
                                                }
                                            }

                                            // After three failed saves the user is asked whether
                                            // to go on. Any answer other than Yes ends the update
                                            // loop without advancing the threshold.
                                            if (updated &&
                                                count_tries > 2 &&
                                                _messageService.ShowYesNoDialog(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), string.Format(SmartBrowserMui.GetString("messageSerializationError"), lastErrorMessage)) != MessageDialogResult.OkYes)
                                            {
                                                updated = false;
                                                break;
                                            }

                                            _whenToSerialize += _addToWhenToSerialize;
                                        }

                                        // Backups of each processed family are deleted after its
                                        // update when the configuration asks for it.
                                        if (args.Config.DeleteBackupsOnSynchronization)
                                        {
                                            FamilyUtility.DeleteBackupFiles(lib.Family[i].Path);
                                        }
                                    }
                                }
                            }
                        }

                        // System families are rebuilt from every .rvt and .rte file under
                        // FamiliesLocations. Any exception in this block is swallowed, leaving the
                        // library as far as the scan got.
                        try
                        {
                            // here add RVT files
                            var rvtFiles = CommonFunctions.CollectFilesByPattern(args.LibLocation.FamiliesLocations, "*.rvt");

                            rvtFiles.AddRange(CommonFunctions.CollectFilesByPattern(args.LibLocation.FamiliesLocations, "*.rte"));

                            // System entries whose source file was not found in the scan are
                            // removed first.
                            lib.Family.RemoveAll(f => f.SystemFamily && !rvtFiles.Contains(f.FilePath));

                            if (!rvtFiles.IsNullOrEmptyIList())
                            {
                                int index_ = 0;
                                foreach (var file in rvtFiles)
                                {
                                    // Times are compared to the minute as "yyyy-MM-dd H:mm" text.
                                    // A file whose last write time matches the first stored
                                    // entry's DateModified is skipped, even if the seconds differ.
                                    // A DateModified that does not parse throws and ends the scan
                                    // through the catch below.
                                    var existingDateModified = lib.Family.Where(w => w.FilePath == file).Select(s => DateTime.Parse(s.DateModified).ToString("yyyy-MM-dd H:mm")).FirstOrDefault();

                                    if (!string.IsNullOrEmpty(existingDateModified))
                                    {
                                        if (InputOutputUtilities.GetLastWriteTime(file).ToString("yyyy-MM-dd H:mm").Equals(existingDateModified))
                                        {
                                            continue;
                                        }
                                    }

                                    // This file's old entries are removed before its freshly read
                                    // ones are added, so they are replaced and not duplicated.
                                    lib.Family.RemoveAll(f => f.SystemFamily && f.FilePath == file);

                                    // index_ counts only files that are re-read, while the
                                    // denominator counts all found files, so the progress may end
                                    // below the total.
                                    index_++;
                                    _progressService.SetComment($"{SmartBrowserMui.GetString("messageReadingSystemElements")} \n {index_}/{rvtFiles.Count} - {file}");

                                    var dir_ = args.ExtraFilesDirectory ?? "";

                                    var cached = false;

                                    var details = libFamilies.ReadSystemFamilies(file, dir_, ref cached);

                                    lib.Family.AddRange(details);

                                    libraryWasUpdated = true;

                                    // The number of entries read from changed files feeds the
                                    // summary message.
                                    systemFamilyCount += details.Count();
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }


                        // The library is saved only if the permission dialog was not cancelled. It
                        // also needs a change in this pass or the CloudLibrariesLoaded flag, and
                        // an empty family list is never saved.
                        if (!canceledByUser)
                        {
                            if (libraryWasUpdated || args.LibrarySynchronizationStatus.HasFlag(LibraryStatus.CloudLibrariesLoaded))
                            {
                                // Save
                                if (!lib.Family.IsNullOrEmptyIList())
                                {
                                    librariesRepo.Save(lib);
                                }
                            }
                        }


                        _progressService.Hide(true);

                        // The summary is skipped after a dialog cancel or for system requests.
                        // Without a report service a text dialog is shown; otherwise the collected
                        // report list is shown with a title and a column header.
                        if (!canceledByUser && !args.LibrarySynchronizationStatus.HasFlag(LibraryStatus.SystemRequestFlag))
                        {
                            if (_reportService == null)
                            {
                                // For example, 5 updated of 40 visible families gives "5/40"
                                // followed by the localized text.
                                var message = $"{UpdateCount}/{totalVisibleCount}{SmartBrowserMui.GetString("messageElementsWereUpdatedSuccessfully")}";
                                if (deletedCount > 0)
                                {
                                    // The removed count is shown against the current family count,
                                    // which by now includes any re-read system entries.
                                    message += $"\n{string.Format(SmartBrowserMui.GetString("messageRemovedElementsFromLibrary"), deletedCount, lib.Family.Count)}";
                                }

                                if (args.LibrarySynchronizationStatus.HasFlag(LibraryStatus.CloudLibrariesLoaded))
                                {
                                    message += $"\n{string.Format(SmartBrowserMui.GetString("messageCloudLibrariesUpdatedSuccessfully"))}";
                                }

                                if (systemFamilyCount > 0)
                                {
                                    message += $"\n \n{systemFamilyCount} {SmartBrowserMui.GetString("messageSystemElementsWereUpdatedSuccessfully")}";
                                }

                                _messageService.ShowOkDialog(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), message);
                            }
                            else
                            {
                                Dictionary<string, string> d = new Dictionary<string, string>();

                                d.Add("Title", CurrentComponent.Component.DisplayName);
                                d.Add("ItemDescriptionColumnName", SmartBrowserMui.GetString("columnHeaderParameterFamily","Family"));

                                _reportService.ShowExportReportView(reportList, d);
                            }
                        }

                        // A pass that reaches this point without being set to Canceled or Success
                        // ends as Success.
                        if (result.State == ReadStatus.Failed)
                        {
                            result = new RfaReaderResult(ReadStatus.Success);
                        }
                    }
                    
                    // The thumbnail creator is released whether or not the update pass ran.
                    libFamilies?.DisposeThumCreator();
                }
            }
            catch(Exception ex)
            {
                // Any exception ends the pass; it is logged and the result reached so far is
                // returned.
                LoggingUtilities.WriteToLogFile(ex.ToString());
            }

            // Dispose runs on every path that reaches here, including failures caught above.
            Dispose();

            return result;
        }

        /// <summary>
        /// Returns true when the preview is missing both locally and by URL. It also returns true
        /// when the preview exists locally in a folder that is neither one of the library's
        /// ExtraFilesLocations nor ExtraFilesDirectory. For example, a PNG in "C:\Lib\Doors" with
        /// previews kept in "C:\Lib\Previews" gives true. Any exception also gives true, so doubt
        /// means regenerate.
        /// </summary>
        private bool CheckIfThumbnailUpdateNeeded(oFamily family, RfaReaderArgs args)
        {
            try
            {
                var filePresent = family.PNGPath.FileExistsCaseSensitive() || WebUtils.URLUtils.FileExists(family.PNGPath);
                if (
                    (
                        !filePresent
                    )
                    ||
                    (
                        family.PNGPath.FileExistsCaseSensitive() &&
                        !(args.LibLocation.ExtraFilesLocations.Any(x => x == Path.GetDirectoryName(family.PNGPath))) &&
                        Path.GetDirectoryName(family.PNGPath) != args.ExtraFilesDirectory))
                {
                    return true;
                }

                return false;
            }
            catch
            {

            }
            return true;
        }
    }
}
