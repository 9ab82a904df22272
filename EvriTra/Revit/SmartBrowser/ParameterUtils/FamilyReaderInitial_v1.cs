/*
 * Builds and maintains an XML catalog of Revit family files. ReadFamilies loads the existing
 * catalog, analyzes each given .rfa path not yet recorded, appends the results and saves the
 * catalog. SynchriniseFamilies reloads the catalog, drops entries whose files are gone along with
 * their PNG and DWFX files, and refreshes the remaining entries. Both methods attach a Revit
 * dialog handler for the length of their loop, report each file in a cancellable progress window,
 * and write the catalog at checkpoints tracked by _whenToSerialize and again at the end when
 * changes are unsaved. CorrectSWhenToSerilize must run with the item count before a loop starts,
 * because it fixes the first checkpoint index.
 */
using Autodesk.Revit.UI.Events;
using EvriTra.Common.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EvriTra.ElementExtentions;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.ProgressBar;
using EvriTra.Repository.Repositories;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities;
using Autodesk.Revit.DB;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.CommonControls.UI.DialogService;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    public partial class FamilyReader
    {
        /// <summary>
        /// Dialog service used for every prompt and message this class shows.
        /// </summary>
        private IMessageDialogService _messageService = EvriTra.SmartBrowser.Common.Services.MessageDialogService.Dialog.MessageDialogService;
        public DocumentContainer _docH { get; set; }

        private bool _exportDwfx;
        private string _pngDwfxFolder;
        public string _rootPath;
        public string _rootFolder;
        private HashSet<string> _rfaFilePaths;
        private string _xmlVersion;

        /// <summary>
        /// Index of the next item at which the catalog is saved mid-loop, and the step added after
        /// each such save. CorrectSWhenToSerilize lowers both to fit the item count; since they are
        /// instance fields, the lowered values carry over if the same instance runs another loop.
        /// </summary>
        private int _whenToSerialize = 100;
        private int _addToWhenToSerialize = 100;

        /// <summary>
        /// Holds the catalog file path from XMLFilePath, not XML content; GetExistingFamilies reads
        /// it and SerializeXmlWithPath writes it.
        /// </summary>
        private string _xml;


        /// <summary>
        /// rfaFilePaths may be null when the instance is used only for SynchriniseFamilies, as
        /// CheckForSynchronizationAppliance does; ReadFamilies then returns false.
        /// </summary>
        public FamilyReader(DocumentContainer docH, string xmlVersion, string XMLFilePath, HashSet<string> rfaFilePaths, string rootFolder, string rootPath, bool exportDwfx, string pngDwfxFolder)
        {
            _docH = docH;
            _xmlVersion = xmlVersion;
            _xml = XMLFilePath;
            _rfaFilePaths = rfaFilePaths;
            _rootFolder = rootFolder;
            _rootPath = rootPath;
            _exportDwfx = exportDwfx;
            _pngDwfxFolder = pngDwfxFolder;
        }

        /// <summary>
        /// Asks whether to synchronize an outdated catalog at path; on Yes it runs
        /// SynchriniseFamilies through a second reader with no backup deletion, no thumbnail
        /// refresh and the summary message shown. Returns true only when the file exists,
        /// synchronization returned true and the user did not cancel; a No answer, a missing file
        /// or an exception (reported in a dialog) gives false.
        /// </summary>
        private bool CheckForSynchronizationAppliance(string path)
        {
            bool result = false;

            if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),string.Format(SmartBrowserMui.GetString("messageOldVersionSynchronize", ""), path, ConfigAppDomain.GetComponentDisplayName()), MessageDialogResult.Yes) == MessageDialogResult.Yes)
            {
                try
                {
                    if (!string.IsNullOrEmpty(path) && InputOutputUtilities.FileExists(path))
                    {
                        // The separate instance has its own checkpoint fields, so the
                        // synchronization's entry count does not alter this instance's
                        // _whenToSerialize.
                        FamilyReader familyReader = new FamilyReader(_docH, _xmlVersion, path, null, "", "", false, "");
                        bool wasTerminated = false;
                        if (familyReader.SynchriniseFamilies(ref wasTerminated, false, false, false, false, true) && !wasTerminated)
                        {
                            result = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), "Synchronization error:\n" + ex.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds the families in _rfaFilePaths to the catalog at _xml. Returns false when there is
        /// no document or no paths, when an outdated catalog is not synchronized, when catalog
        /// information cannot be filled, or when the final save fails; otherwise it shows a summary
        /// and returns true, even if the user cancelled partway.
        /// </summary>
        public bool ReadFamilies()
        {

            if (_docH != null && !CollectionUtils.IsNullOrEmpty(_rfaFilePaths))
            {
                List<string> families = new List<string>();
                // GetExistingFamilies also fills families from the loaded catalog; the loop checks
                // it with Contains to skip paths already listed.
                Families oFamilies = FamilyReader.GetExistingFamilies(_xml, ref families);
                bool armAssigned = true;
                // An outdated catalog that has entries must be synchronized before new files are
                // added; declining ends the read with false.
                if (oFamilies != null && oFamilies.Family != null && oFamilies.Family.Count > 0 && CommonFunctions.CommonFunctions.CheckIfXmlIsOldVersion(oFamilies.XmlInformation))
                {
                    if (!CheckForSynchronizationAppliance(_xml))
                    {
                        return false;
                    }
                    else
                    {
                        try
                        {
                            // Synchronization worked on its own copy of the file, so the in-memory
                            // list is discarded and the catalog reloaded from disk; clearing
                            // armAssigned keeps the reloaded XmlInformation as it is.
                            oFamilies.Family.Clear();
                        }
                        catch { }
                        oFamilies = FamilyReader.GetExistingFamilies(_xml, ref families);
                        armAssigned = false;
                    }
                }
                // DialogWindowsManager's handler stays subscribed to Revit's DialogBoxShowing
                // event for the whole loop and is removed after it.
                _docH.UiApp.DialogBoxShowing += DialogWindowsManager.Application_DialogBoxShowing;

                // When the catalog has no information block yet, FillXmlInformation supplies one;
                // if that fails, the read stops with false.
                if (armAssigned)
                {
                    var armInfo = oFamilies.XmlInformation;
                    if (oFamilies == null || oFamilies != null && oFamilies.XmlInformation == null)
                    {
                        if (!FillXmlInformation(ref armInfo))
                        {
                            return false;
                        }
                    }

                    oFamilies.XmlInformation = armInfo;
                }

                int countOf = _rfaFilePaths.Count;
                // Counters for the summary: entries actually added, and files AnalizeFamily
                // flagged with a load problem.
                int countOfReadedOf = 0;
                int countOfNotReadedOf = 0;
                // With 250 paths the mid-loop saves fall at indexes 100 and 200, followed by the
                // final save.
                CorrectSWhenToSerilize(countOf);
                Progress.Show(SmartBrowserMui.GetString("messageReadingData",""), true, new RevitOwnerWindowHandler(), false);
                Progress.ProgressMargue();
                Progress.ShowCancelButton();
                var rn = InitializeFamilyUtility(countOf);
                rn.PngDwfxLocation = _pngDwfxFolder;

                bool wereAdded = false;

                for (int i = 0; i < countOf; i++)
                {
                    // ElementAt walks the HashSet on each pass, so files are processed in the
                    // set's enumeration order.
                    string famName = ("" + _rfaFilePaths.ElementAt(i));
                    try
                    {
                        if (!Progress.IsVisible)
                        {
                            Progress.BringToFront();
                        }
                    }
                    catch { }

                    // A missing file is noted in the progress comment and skipped; the continue
                    // also skips the checkpoint test for that index.
                    if (!InputOutputUtilities.FileExists(famName))
                    {
                        Progress.SetComment($"{(i+1)}/{countOf} {famName}\nFile not found");
                        continue;
                    }
                    if (Progress.IsShown)
                    {
                            Progress.SetComment($"{(i+1)}/{countOf} {famName}");
                    }

                    // Paths already in the catalog are not analyzed again, so rerunning with the
                    // same paths adds only new files.
                    if (!families.Contains(famName))
                    {
                        LoggingUtilities.WriteToLogFileMessage(SmartBrowserMui.GetString("messageOpeningFile",""), famName);
                        bool loadFamilyProblem = false;
                        // loadFamilyProblem is set by AnalizeFamily; the two checks below are
                        // independent, so a file can be counted as a problem whether or not an
                        // entry came back.
                        oFamily oFamily = rn.AnalizeFamily(famName, ref loadFamilyProblem, _exportDwfx);
                        
                        if (oFamily != null)
                        {
                            oFamily.XMLVersion = _xmlVersion;
                            oFamilies.Family.Add(oFamily);
                            wereAdded = true;
                            countOfReadedOf++;
                        }
                        if (loadFamilyProblem)
                        {
                            countOfNotReadedOf++;
                        }
                    }
                    // Cancelling from the progress window stops the loop, but the families read so
                    // far are still saved after it.
                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            Progress.Hide(true);
                            break;
                        }
                    }
                    
                    if (i == _whenToSerialize)
                    {
                        // Checkpoint save, done only if something was added since the last save:
                        // up to three attempts, keeping the last error message. After three
                        // failures the user chooses whether to go on; declining clears wereAdded
                        // and leaves the file loop, so the final save is skipped as well.
                        int numberOfAttempts = 0;
                        bool wasSerialized = false;
                        string error = String.Empty;
                        while (wereAdded && !wasSerialized && numberOfAttempts < 3)
                        {
                            try
                            {
                                if (wereAdded && oFamilies != null && oFamilies.Family != null && oFamilies.Family.Count > 0)
                                {
                                    ApplicationData.SerializeXmlWithPath(oFamilies, _xml);
                                    wereAdded = false;
                                    wasSerialized = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                error = ex.Message;
                                numberOfAttempts++;
                            }
                        }
                        if (wereAdded && numberOfAttempts > 2)
                        {
                            if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),string.Format(SmartBrowserMui.GetString("messageSerializationError",""), error), MessageDialogResult.Yes) != MessageDialogResult.Yes)
                            {
                                wereAdded = false;
                                break;
                            }
                        }
                        // Moves the checkpoint forward one step, e.g. from 100 to 200.
                        _whenToSerialize += _addToWhenToSerialize;
                    }
                }
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
                if (rn != null)
                {
                    // Releases the thumbnail creator and detaches the dialog handler before the
                    // final save.
                    rn.DisposeThumCreator();
                }
                _docH.UiApp.DialogBoxShowing -= DialogWindowsManager.Application_DialogBoxShowing;
                // Final save only if entries were added since the last checkpoint; a failure is
                // reported and the method returns false without the summary.
                if (wereAdded && oFamilies != null && !CollectionUtils.IsNullOrEmptyIList(oFamilies.Family))
                {
                    try
                    {
                    ApplicationData.SerializeXmlWithPath(oFamilies, _xml);
                    }
                    catch (Exception ex)
                    {

                        _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),string.Format(SmartBrowserMui.GetString("messageSaveError",""), ex.Message));
                        return false;
                    }
                }
                // Summary such as "12/15" followed by the localized text, with a second line for
                // files that failed to open.
                string text = $"{countOfReadedOf}/{countOf}{SmartBrowserMui.GetString("messageElementsWereAddedSuccessfully","")}";
                if (countOfNotReadedOf > 0)
                {
                    text += "\n" + string.Format(SmartBrowserMui.GetString("messageFailedToOpen",""), countOfNotReadedOf);
                }
                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),text);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reconciles the catalog at _xml with the disk. wasTerminated becomes true only when the
        /// user cancels from the progress window. deleteBackups removes backup files of missing and
        /// of processed families, updateThumbnails is passed to UpdateFamily, onlyRemoveFromXML
        /// saves and returns right after missing entries are removed (when there are any),
        /// newFileAdditionWillbeProceedNext suppresses the closing messages and showMessage the
        /// summary. Returns false with no document, a missing or empty catalog, or unfillable
        /// catalog information; otherwise true.
        /// </summary>
        public bool SynchriniseFamilies(ref bool wasTerminated, bool deleteBackups, bool updateThumbnails, bool onlyRemoveFromXML, bool newFileAdditionWillbeProceedNext, bool showMessage = true)
        {

            if (_docH != null)
            {
                List<string> families = new List<string>();
                Families oFamilies = FamilyReader.GetExistingFamilies(_xml, ref families);
                if (oFamilies != null && !CollectionUtils.IsNullOrEmptyIList(oFamilies.Family))
                {
                    bool assignArmVersion = false;
                    // assignArmVersion marks a catalog whose version is missing or differs from
                    // _xmlVersion; the version is stamped only when the catalog is saved.
                    if (oFamilies.XmlInformation == null || (oFamilies.XmlInformation != null && !oFamilies.XmlInformation.Version.Equals(_xmlVersion)))
                    {
                        assignArmVersion = true;
                    }
                    if (oFamilies.XmlInformation == null)
                    {
                        var armInfo = oFamilies.XmlInformation;
                        if (!FillXmlInformation(ref armInfo))
                        {
                            return false;
                        }

                        oFamilies.XmlInformation = armInfo;
                    }
                    _docH.UiApp.DialogBoxShowing += DialogWindowsManager.Application_DialogBoxShowing;

                    int count = oFamilies.Family.Count;
                    int familiesUpdateCounter = 0;
                    FamilyUtility rn = InitializeFamilyUtility(count);

                    rn.PngDwfxLocation = _pngDwfxFolder;

                    
                    Progress.Show(SmartBrowserMui.GetString("messageReadingData",""), true, new RevitOwnerWindowHandler(), false);
                    Progress.ProgressMargue();
                    Progress.ShowCancelButton();

                    CorrectSWhenToSerilize(count);

                    bool needSaving = false;
                    bool showDeletedMessage = false;
                    bool dontShowEverInNextFamily = false;
                    wasTerminated = false;
                    List<string> checkPermissionsInDirectories = new List<string>();
                    List<string> grantedDirectories = new List<string>();
                    int notFoundFamiliesCounter = 0;
                    List<oFamily> notFoundFamilies = new List<oFamily>();
                    // First pass: collect entries whose family file no longer exists.
                    for (int i = 0; i < count; i++)
                    {
                        if ((oFamilies.Family[i] != null) && !InputOutputUtilities.FileExists(oFamilies.Family[i].Path))
                        {
                            notFoundFamilies.Add(oFamilies.Family[i]);
                        }
                    }

                    if (notFoundFamilies != null && notFoundFamilies.Count > 0)
                    {
                        notFoundFamiliesCounter = notFoundFamilies.Count;
                        // For each missing family its PNG and DWFX files are deleted and every
                        // entry with the same path is removed, duplicates included.
                        foreach (oFamily notFoundFamily in notFoundFamilies)
                        {
                            if (deleteBackups)
                            {
                                FamilyUtility.DeleteBackupFiles(notFoundFamily.Path);
                            }
                            InputOutputUtilities.DeleteFile(notFoundFamily.PNGPath);
                            InputOutputUtilities.DeleteFile(notFoundFamily.DWFXPath);

                            oFamilies.Family.RemoveAll(a => a.Path == notFoundFamily.Path);
                        }

                        // When every entry was missing, or the caller asked only for removal, the
                        // trimmed catalog is saved and the method returns without updating
                        // anything. Otherwise count shrinks to the remaining entries, e.g. 10
                        // entries with 3 missing leaves 7.
                        if ((notFoundFamiliesCounter == count) || onlyRemoveFromXML)
                        {
                            if (assignArmVersion)
                            {
                                if (oFamilies.XmlInformation == null)
                                {
                                    oFamilies.XmlInformation = new XmlInformation();
                                }
                                oFamilies.XmlInformation.Version = _xmlVersion;
                            }
                            ApplicationData.SerializeXmlWithPath(oFamilies, _xml);
                            if (Progress.IsShown)
                            {
                                Progress.Hide(true);
                            }
                            if (!newFileAdditionWillbeProceedNext)
                            {
                                _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),string.Format(SmartBrowserMui.GetString("messageRemovedElementsFromLibrary",""), notFoundFamiliesCounter, count));
                            }
                            _docH.UiApp.DialogBoxShowing -= DialogWindowsManager.Application_DialogBoxShowing;
                            return true;
                        }
                        else
                        {
                            count = oFamilies.Family.Count;
                        }
                    }

                    // Second pass: refresh each remaining entry.
                    for (int i = 0; i < count; i++)
                    {
                        if (oFamilies.Family[i] != null)
                        {
                        
                            var strPath = oFamilies.Family[i].Path;

                            if (!showDeletedMessage)
                            {
                                // Write permission is tested only for entries whose PNG path is
                                // empty or points to a missing file, and each granted folder is
                                // tested once. Yes turns the test off for the rest of the run, No
                                // keeps it on, and Cancel hides the progress, sets
                                // dontShowEverInNextFamily and leaves the loop, which also skips
                                // the final save and the summary.
                                if (string.IsNullOrEmpty(oFamilies.Family[i].PNGPath) || (!string.IsNullOrEmpty(oFamilies.Family[i].PNGPath) && !InputOutputUtilities.FileExists(oFamilies.Family[i].PNGPath)))
                                {
                                    var strFolder = Path.GetDirectoryName(oFamilies.Family[i].Path);
                                    if (!grantedDirectories.Contains(strFolder))
                                    {
                                        if (!checkPermissionsInDirectories.Contains(strFolder))
                                        {
                                            if (!ApplicationData.CheckWritePermissionsInApplicationDataFolder(strFolder))
                                            {
                                                if (Progress.IsShown)
                                                {
                                                    Progress.Hide(false);
                                                }
                                                var result = _messageService.ShowYesNoCancelDialog(ConfigAppDomain.GetComponentDisplayName(),string.Format(SmartBrowserMui.GetString("messageNoPermissionsForSave",""), strFolder) + "\n" + SmartBrowserMui.GetString("messagePNGDWFWillNotBeSaved","") + "\n" + SmartBrowserMui.GetString("messageSkipMessage",""), MessageDialogResult.Yes);
                                                if (result == MessageDialogResult.Yes)
                                                {
                                                    showDeletedMessage = true;
                                                }
                                                else if (result == MessageDialogResult.Cancel)
                                                {
                                                    Progress.Hide(true);
                                                    dontShowEverInNextFamily = true;
                                                    break;
                                                }
                                                if (!Progress.IsShown)
                                                {
                                                    Progress.Show(false, false);
                                                }
                                            }
                                            else
                                            {
                                                grantedDirectories.Add(strFolder);
                                            }
                                        }
                                    }
                                }
                            }
                            try
                            {
                                if (!Progress.IsVisible)
                                {
                                    Progress.BringToFront();
                                }
                            }
                            catch { }
                            if (!InputOutputUtilities.FileExists(strPath))
                            {
                                Progress.SetComment($"{(i + 1)}/{count} {strPath}\nFile not found");
                                continue;
                            }
                            if (Progress.IsShown)
                            {
                                Progress.SetComment($"{(i + 1)}/{count} {strPath}");
                            }
                            bool locNeedSaving = false;
                            oFamily tmpFamily = oFamilies.Family[i];
                            // UpdateFamily gets the catalog's DateCreated; only a true result with
                            // a non-null family replaces the entry and counts as an update.
                            if (rn.UpdateFamily(ref tmpFamily, oFamilies.XmlInformation.DateCreated, _exportDwfx, updateThumbnails))
                            {
                                if (tmpFamily != null)
                                {
                                    oFamilies.Family[i] = tmpFamily;
                                    familiesUpdateCounter++;
                                    locNeedSaving = true;
                                    needSaving = true;
                                }
                            }
                            
                            if (Progress.IsShown)
                            {
                                if (Progress.WasTerminatedByUser)
                                {
                                    Progress.Hide(true);
                                    wasTerminated = true;
                                    break;
                                }
                            }
                            // Same checkpoint logic as ReadFamilies, except that a save happens
                            // only when the current family changed; if it did not, the checkpoint
                            // passes without saving even when earlier entries changed.
                            if (i == _whenToSerialize)
                            {
                                int numberOfAttempts = 0;
                                bool wasSerialized = false;
                                string error = String.Empty;
                                while (locNeedSaving && !wasSerialized && numberOfAttempts < 3)
                                {
                                    try
                                    {
                                        if (locNeedSaving && oFamilies != null && oFamilies.Family != null && oFamilies.Family.Count > 0)
                                        {
                                            ApplicationData.SerializeXmlWithPath(oFamilies, _xml);
                                            locNeedSaving = false;
                                            wasSerialized = true;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        error = ex.Message;
                                        numberOfAttempts++;
                                    }
                                }
                                if (locNeedSaving && numberOfAttempts > 2)
                                {
                                    if (_messageService.ShowYesNoDialog(ConfigAppDomain.GetComponentDisplayName(),string.Format(SmartBrowserMui.GetString("messageSerializationError",""), error), MessageDialogResult.Yes) != MessageDialogResult.Yes)
                                    {
                                        locNeedSaving = false;
                                        break;
                                    }
                                }

                                _whenToSerialize += _addToWhenToSerialize;
                            }
                            if (deleteBackups)
                            {
                                FamilyUtility.DeleteBackupFiles(oFamilies.Family[i].Path);
                            }
                        }
                    }

                    _docH.UiApp.DialogBoxShowing -= DialogWindowsManager.Application_DialogBoxShowing;
                    // Final save only when some entry changed and the permission prompt was not
                    // cancelled; the version stamp is applied here.
                    if (!dontShowEverInNextFamily && needSaving && oFamilies != null && oFamilies.Family != null && oFamilies.Family.Count > 0)
                    {
                        if (assignArmVersion)
                        {
                            if (oFamilies.XmlInformation == null)
                            {
                                oFamilies.XmlInformation = new XmlInformation();
                            }
                            oFamilies.XmlInformation.Version = _xmlVersion;
                        }
                        ApplicationData.SerializeXmlWithPath(oFamilies, _xml);
                    }
                    if (Progress.IsShown)
                    {
                        Progress.Hide(true);
                    }
                    if (!dontShowEverInNextFamily && showMessage && !newFileAdditionWillbeProceedNext)
                    {
                        // Counts updates against the entries left after removal and adds the
                        // number removed.
                        string text = $"{familiesUpdateCounter}/{oFamilies.Family.Count}{SmartBrowserMui.GetString("messageElementsWereUpdatedSuccessfully","")}";
                        if (notFoundFamiliesCounter > 0)
                        {
                            text  += "\n" + string.Format(SmartBrowserMui.GetString("messageRemovedElementsFromLibrary",""), notFoundFamiliesCounter, oFamilies.Family.Count);
                        }
                        _messageService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),text);
                    }
                    if (rn != null)
                    {
                        rn.DisposeThumCreator();
                    }
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Both loops create one FamilyUtility with the item count and this reader's root folder
        /// and path, and release its thumbnail creator at the end.
        /// </summary>
        private FamilyUtility InitializeFamilyUtility(int count)
        {
            return new FamilyUtility(_docH.UiApp){Count = count, RootFolder = _rootFolder, RootPath = _rootPath};
        }

        private bool FillXmlInformation(ref XmlInformation xmlInformation)
        {
            // Returns whatever XmlInformationDataFill returns; a false result makes both callers
            // stop.
            return XmlInformationDataFill(ref xmlInformation, false, string.Empty, true);
        }


        /// <summary>
        /// Examples: count 50 sets both fields to 50, then the index is clamped to 49, so the only
        /// mid-loop save is at the last item. Count 250 leaves 100 and 100. Count 0 gives -1, so no
        /// checkpoint is reached. The method only lowers values, so a small count keeps them low
        /// for later calls on the same instance.
        /// </summary>
        private void CorrectSWhenToSerilize(int count)
        {
            if (count < _whenToSerialize)
            {
                _whenToSerialize = count;
                _addToWhenToSerialize = count;
            }
            if (_whenToSerialize > count - 1)
            {
                _whenToSerialize = count - 1;
            }
        }

    }

}
