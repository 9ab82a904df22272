/*
 * Builds or extends a family catalogue for a library location by scanning its folders inside
 * Revit. Provide loads the stored catalogue through a repository made by the injected factory and
 * analyses each .rfa file not yet catalogued with FamilyUtility. It then reads system families
 * from .rvt and .rte files and saves the catalogue back, with intermediate saves every so many
 * files for storage that is not a database. While it runs, Revit failure and dialog events go to
 * DialogWindowsManager: AssignHandlers hooks them at the start, and Dispose, called at the end of
 * Provide, unhooks them. A progress window shows per-file status and lets the user cancel the .rfa
 * pass, and the result carries a summary text.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Events;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.CommonControls.UI.ReportService;
using EvriTra.ElementExtentions;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Models.Interfaces;
using EvriTra.Repository.Repositories.Implementations;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Utilities.WebUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Common.UI;
using EvriTra.Repository.Data.Xml.Implemantations;
using static EvriTra.Revit.SmartBrowser.CommonFunctions.CommonFunctions;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    /// <summary>
    /// One call to Provide does the whole scan. The protected fields and virtual Provide let
    /// derived readers reuse the services and serialization thresholds.
    /// </summary>
    public class RfaFamilyReader : IRfaReader, IValueProvider<RfaReaderArgs, RfaReaderResult>, IDisposable
    {
        protected IMessageDialogService _messageService;
        protected IReportService _reportService;
        protected IProgressReportService _progressService;
        protected IFamiliesXmlLibraryRepositoryFactory _repositoryFactory;
        private LibraryManager _libraryManager;
        /// <summary>
        /// Supplies the UiApp used both for the event handlers and for every FamilyUtility
        /// instance.
        /// </summary>
        public DocumentContainer _docH { get; set; }

        /// <summary>
        /// Loop index at which the next intermediate save happens. CorrectWhenToSerialize fits it
        /// to the file count, and -1 turns intermediate saves off.
        /// </summary>
        protected int _whenToSerialize = 100;
        /// <summary>
        /// Step added to _whenToSerialize after each intermediate save.
        /// </summary>
        protected int _addToWhenToSerialize = 100;

        public RfaFamilyReader(
            DocumentContainer docH,
            IMessageDialogService messageService,
            IProgressReportService progressService,
            IFamiliesXmlLibraryRepositoryFactory repositoryFactory,
            LibraryManager libraryManager,
            IReportService reportService = null)
        {
            _docH = docH;
            _messageService = messageService;
            _progressService = progressService;
            _repositoryFactory = repositoryFactory;
            _libraryManager = libraryManager;
            // May be null, and then Provide builds its plain-text summary of added and failed
            // elements.
            _reportService = reportService;
        }

        public virtual RfaReaderResult Provide(RfaReaderArgs args)
        {
            // Stays Failed if any exception reaches the outer catch, which only logs it.
            var result = new RfaReaderResult(ReadStatus.Failed);
            // Hooked before any family is opened, so warnings and dialogs Revit raises while
            // opening files go to DialogWindowsManager.
            AssignHandlers();
            try
            {
                // Despite its name, this collects the user-facing summary text returned in the
                // result.
                var libraryFilesLocation = string.Empty;

                var FamiliesRepository = _repositoryFactory.Construct(args.LibLocation);
                // The loaded catalogue is changed in place and saved back through the same
                // repository.
                var LibraryFamilies = FamiliesRepository.Load();

                // Get family files from location
                List<string> elements = CollectFilesByPattern(args.LibLocation.FamiliesLocations, "*.*")
                    .Where(s => s.EndsWith(".rfa")).ToList();

                // This instance is only used by the system family pass when no .rfa file was
                // found. Otherwise a fresh one that also knows the file count replaces it.
                var _util = new FamilyUtility(_docH.UiApp);
                _util.RootFolder = Path.GetDirectoryName(args.FamiliesDir);
                _util.RootPath = args.FamiliesDir;
                _util.PngDwfxLocation = args.ExtraFilesDirectory;
                _util.ProgressService = _progressService;

                if (!elements.IsNullOrEmptyIList())
                {
                    LibraryFamilies.XmlInformation = args.XmlInfo;

                    //fill in the date 
                    string dateCreated = DateTime.Now.GetTimestampWithHoursAndMinutes(false);
                    // XmlInformation was just set from args, so an empty catalogue stamps new
                    // families with args.XmlInfo's creation date. A catalogue that already has
                    // families uses the current time.
                    if (LibraryFamilies.XmlInformation != null && LibraryFamilies.Family.Count == 0)
                    {
                        dateCreated = LibraryFamilies.XmlInformation.DateCreated;
                    }

                    int count = elements.Count();
                    int newElementsCount = 0;
                    int countFailed = 0;

                    // Must run before the loop, because the loop compares each index with
                    // _whenToSerialize.
                    CorrectWhenToSerialize(count, args.LibLocation);

                    // Shown in marquee mode with a cancel button. The loop polls
                    // WasTerminatedByUser after each file.
                    _progressService.Show(SmartBrowserMui.GetString("messageReadingData"), true, new RevitOwnerWindowHandler());
                    _progressService.BringToFront();
                    _progressService.ProgressMarque();
                    _progressService.ShowCancelButton();

                    _util = new FamilyUtility(_docH.UiApp);
                    _util.Count = count;
                    _util.RootFolder = Path.GetDirectoryName(args.FamiliesDir);
                    _util.RootPath = args.FamiliesDir;
                    _util.PngDwfxLocation = args.ExtraFilesDirectory;
                    _util.ProgressService = _progressService;

                    //additional data if to cloud
                    if (FamiliesRepository is XmlCloudRepository<Families> repos && repos.DataReader is XmlCloudReader<Families> xmlReader)
                    {
                        // For cloud storage the reader gets the original storage location, or an
                        // empty string when there is none.
                        xmlReader.SetOriginalXMLPath(args.LibLocation.OriginalStorageLocation ?? "");
                    }

                    // Set whenever a family is added and cleared after a successful intermediate
                    // save. It decides whether the retry loop and the final save run.
                    bool UplodeDataRequired = false;

                    for (int i = 0; i < count; i++)
                    {
                        string path = elements[i];
                        _progressService.BringToFront();
                        // A missing file is only reported in the progress comment. It is not
                        // counted in countFailed.
                        if (!InputOutputUtilities.FileExists(path))
                        {
                            _progressService.SetComment($"{SmartBrowserMui.GetString("messageReadingLoadableElements")} \n {i + 1}/{count} - {path}\nFile not found");
                            continue;
                        }
                        else
                        {
                            if (_progressService.IsShown())
                            {
                                _progressService.SetComment($"{SmartBrowserMui.GetString("messageReadingLoadableElements")} \n {i + 1}/{count} - {path}");
                            }
                        }

                        // An exact match on the decoded path is tried first, then a match on file
                        // name alone. A file with the same name in another folder therefore counts
                        // as already catalogued and is not analysed again.
                        oFamily oFamily = ((LibraryFamilies.Family.Where(f => f.Path.DecodeString() == path)).FirstOrDefault()
                            ??
                           (LibraryFamilies.Family.Where(f => URLUtils.LastPart(f.Path.DecodeString()) == InputOutputUtilities.GetFileName(path))).FirstOrDefault());
                        if (oFamily == null)
                        {
                            LoggingUtilities.WriteToLogFileMessage(SmartBrowserMui.GetString("messageOpeningFile"), path);

                            bool familyFailed = false;
                            // A null result adds nothing. familyFailed is counted on its own,
                            // whether or not an object came back.
                            oFamily = _util.AnalizeFamily(path, ref familyFailed, args.Config.Create3DDwf);

                            if (oFamily != null)
                            {
                                oFamily.XMLVersion = args.XmlInfo.Version;
                                //fill in dateCreated and dateModified
                                oFamily.DateCreated = dateCreated;
                                // The last write time goes through its current-culture text form
                                // and back, which drops fractions of a second.
                                DateTime dtLastModified = DateTime.Parse(InputOutputUtilities.GetLastWriteTime(oFamily.Path).ToString());
                                // H gives an unpadded 24-hour hour, so 9:05 is written as 9:05 and
                                // 21:05 as 21:05.
                                oFamily.DateModified = dtLastModified.ToString("yyyy-MM-dd H:mm");

                                LibraryFamilies.Family.Add(oFamily);
                                UplodeDataRequired = true;
                                newElementsCount++;

                                //additional data if to cloud
                                if (FamiliesRepository is XmlCloudRepository<Families> repos2 && repos2.DataReader is XmlCloudReader<Families> xmlReader2)
                                {
                                    // Registers the family file, its PNG and a .txt file with the
                                    // same name beside the family with the cloud reader.
                                    xmlReader2.AddFilePath(oFamily.Path);
                                    xmlReader2.AddFilePath(oFamily.PNGPath);
                                    xmlReader2.AddFilePath(Path.ChangeExtension(oFamily.Path, ".txt"));
                                }
                            }

                            if (familyFailed)
                            {
                                countFailed++;
                            }
                        }
                        else
                        {
                            //additional data if to cloud
                            if (FamiliesRepository is XmlCloudRepository<Families> repos3 && repos3.DataReader is XmlCloudReader<Families> xmlReader3)
                            {
                                // Families already in the catalogue are registered too, so every
                                // family found in the folders is passed to the cloud reader, not
                                // only new ones.
                                xmlReader3.AddFilePath(oFamily.Path);
                                xmlReader3.AddFilePath(oFamily.PNGPath);
                                xmlReader3.AddFilePath(Path.ChangeExtension(oFamily.Path, ".txt"));
                            }
                        }

                        // Cancelling ends only the .rfa loop. The final save, the summary and the
                        // system family pass still run.
                        if (_progressService.IsShown() && _progressService.WasTerminatedByUser())
                        {
                            _progressService.Hide(true);
                            break;
                        }

                        //serialize data to db if requred
                        if (i == _whenToSerialize)
                        {
                            //make 3 attempts to log to db. 
                            int attempts = 0;
                            // Retries up to three times. The loop ends on a successful save, when
                            // nothing is pending, or after the third exception.
                            bool saved = false;
                            string lastError = string.Empty;
                            while (UplodeDataRequired && !saved && attempts < 3)
                            {
                                try
                                {
                                    if (UplodeDataRequired && LibraryFamilies != null && LibraryFamilies.Family != null && LibraryFamilies.Family.Count > 0)
                                    {
                                        FamiliesRepository.Save(LibraryFamilies);
                                        UplodeDataRequired = false;
                                        saved = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    lastError = ex.Message;
                                    attempts++;
                                }
                            }
                            // The user is asked only after three failed attempts. Any answer but
                            // Yes drops the pending data from further saves and ends the .rfa
                            // scan. Yes keeps UplodeDataRequired set, so the next threshold and
                            // the final save try again.
                            if (UplodeDataRequired && attempts > 2
                                    &&
                                    _messageService.ShowYesNoDialog(
                                            ConfigAppDomain.GetComponentDisplayName(),
                                            string.Format(SmartBrowserMui.GetString("messageSerializationError"), lastError),
                                            MessageDialogResult.Yes) != MessageDialogResult.Yes)
                            {
                                UplodeDataRequired = false;
                                break;
                            }
                            // With 250 files and the default step of 100, saves happen at indexes
                            // 100 and 200, and the final save covers the rest.
                            _whenToSerialize += _addToWhenToSerialize;
                        }
                    }

                    // Released once the .rfa loop ends, whether it finished, was cancelled or
                    // stopped after a refused retry.
                    _util.DisposeThumCreator();

                    //serialize data after analizing
                    if (UplodeDataRequired && LibraryFamilies != null && !LibraryFamilies.Family.IsNullOrEmptyIList())
                    {
                        // A failure here is shown to the user but not rethrown, so the result can
                        // still be Success.
                        try
                        {
                            if (_progressService.IsShown())
                            {
                                _progressService.Hide(true);
                            }
                            _progressService.Show(SmartBrowserMui.GetString("messageUplodingData"), true);
                            _progressService.BringToFront();
                            _progressService.ProgressMarque();
                            FamiliesRepository.Save(LibraryFamilies);
                        }
                        catch (Exception exc)
                        {
                            if (_progressService.IsShown())
                            {
                                _progressService.Hide(true);
                            }
                            _messageService.ShowOkDialog(
                                    ConfigAppDomain.GetComponentDisplayName(),
                                    string.Format(SmartBrowserMui.GetString("messageSaveError"), exc.Message),
                                    MessageDialogResult.Error);
                        }
                    }

                    // The summary text is built only when there is no report service.
                    if (_reportService == null)
                    {
                        libraryFilesLocation = $"{newElementsCount} {SmartBrowserMui.GetString("messageElementsWereAddedSuccessfully")}";
                        if (countFailed > 0)
                        {
                            libraryFilesLocation += "\n" + string.Format(SmartBrowserMui.GetString("messageFailedToOpen"), countFailed);
                        }
                    }
                    else
                    {
                        Dictionary<string, string> addParams = new Dictionary<string, string>();
                        addParams.Add("ItemDescriptionColumnName", 
                                        SmartBrowserMui.GetString("columnHeaderParameterFamily", "Family"));
                    }
                }

                //System families
                List<string> systemFamiles = CollectFilesByPattern(args.LibLocation.FamiliesLocations, "*.rvt");
                // Both lists come from the same library folders. Each .rvt and .rte file is read
                // for its system families.
                systemFamiles.AddRange(CollectFilesByPattern(args.LibLocation.FamiliesLocations, "*.rte"));

                // Runs even when no .rfa file was found, using the FamilyUtility created before
                // the .rfa branch.
                if (!systemFamiles.IsNullOrEmptyIList())
                {
                    int countSFfiles = 0;
                    int countSFTypes = 0;
                    int countFailed = 0;
                    foreach (string path in systemFamiles)
                    {
                        countSFfiles++;
                        // The progress window is hidden and shown again for every file, without a
                        // cancel button.
                        if (_progressService.IsShown())
                        {
                            _progressService.Hide(true);
                        }
                        _progressService.Show(SmartBrowserMui.GetString("messageUplodingData"), true);
                        _progressService.BringToFront();
                        _progressService.ProgressMarque();
                        _progressService.SetComment($"{SmartBrowserMui.GetString("messageReadingSystemElements")} \n {countSFfiles}/{systemFamiles.Count} - {path}");

                        bool famailyFailed = false;
                        // System families are appended as they are read, skipping those whose path
                        // already has an entry in the catalogue.
                        List<oFamily> families = _util.ReadSystemFamilies(path, args.ExtraFilesDirectory, ref famailyFailed);
                        // The duplicate check compares raw Path values without decoding, unlike
                        // the .rfa lookup.
                        LibraryFamilies.Family.AddRange(families.Where(f => !LibraryFamilies.Family.Any(e => e.Path == f.Path)).ToList());

                        //additional data if to cloud
                        foreach (oFamily oFam in families)
                        {
                            // Every family read is registered with the cloud reader, including
                            // those skipped above as duplicates.
                            if (FamiliesRepository is XmlCloudRepository<Families> repo)
                            {
                                if (repo.DataReader is XmlCloudReader<Families> reader)
                                {
                                    reader.AddFilePath(oFam.Path);
                                    reader.AddFilePath(oFam.PNGPath);
                                }
                            }
                        }

                        // This count includes families skipped as duplicates, so the summary can
                        // report more types than were added.
                        countSFTypes += families.Count();

                        // Counted once per file, however many of its families failed.
                        if (famailyFailed)
                        {
                            countFailed++;
                        }
                    }
                    if (countSFTypes > 0)
                    {
                        libraryFilesLocation += $"\n \n{countSFTypes} {SmartBrowserMui.GetString("messageSystemElementsWereCreatedSuccessfully")}";
                    }

                    if (countFailed > 0)
                    {
                        // The text is appended to the .rfa summary, which is empty when a report
                        // service was given or no .rfa file was found.
                        libraryFilesLocation += $"\n" + string.Format(SmartBrowserMui.GetString("messageSystemFamiliesFailedToOpen"), countFailed);
                    }
                }

                if (_progressService.IsShown())
                {
                    _progressService.Hide(true);
                }

                // Saves whether or not anything changed, and this also persists the system
                // families. An exception here leaves the result Failed.
                FamiliesRepository.Save(LibraryFamilies);

                result = new RfaReaderResult(ReadStatus.Success, libraryFilesLocation);
            }
            catch (Exception ex)
            {
                LoggingUtilities.WriteToLogFile(ex.ToString());
            }

            // Runs after both success and a logged exception, so the Revit handlers never stay
            // hooked after Provide returns.
            Dispose();

            return result;
        }

        /// <summary>
        /// Subscribes the DialogWindowsManager handlers to Revit's failure and dialog events and
        /// ignores any exception. Each call adds one more subscription, and each Dispose removes
        /// one.
        /// </summary>
        protected void AssignHandlers()
        {
            try
            {
                _docH.UiApp.Application.FailuresProcessing += DialogWindowsManager.Application_FailuresProcessing;
                _docH.UiApp.DialogBoxShowing += DialogWindowsManager.Application_DialogBoxShowing;
            }
            catch
            { }
        }

        /// <summary>
        /// Fits the save threshold to the file count. For 40 files the threshold becomes 40, then
        /// 39, so the only intermediate save happens at the last index. For 250 it stays 100.
        /// </summary>
        protected void CorrectWhenToSerialize(int count, LibraryLocation libLocation)
        {
            if (libLocation != null)
            {
                if (libLocation.StorageType == LibraryStorageType.Database)
                {
                    // -1 never equals a loop index, and the checks below leave it unchanged for
                    // any non-negative count, so database storage saves only at the end.
                    _whenToSerialize = -1;
                    _addToWhenToSerialize = 0;
                }
            }
            if (count < _whenToSerialize)
            {
                _whenToSerialize = count;
                // With the step also equal to count, the next threshold lies past the end of the
                // loop, so there is no second intermediate save.
                _addToWhenToSerialize = count;
            }
            if (_whenToSerialize > count - 1)
            {
                _whenToSerialize = count - 1;
            }
        }

        /// <summary>
        /// Unhooks the handlers AssignHandlers added. Removing a handler that was never added does
        /// nothing, and any exception is ignored.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _docH.UiApp.DialogBoxShowing -= DialogWindowsManager.Application_DialogBoxShowing;
            }
            catch
            { }

            try
            {
                _docH.UiApp.Application.FailuresProcessing -= DialogWindowsManager.Application_FailuresProcessing;
            }
            catch
            { }
        }
    }
}
