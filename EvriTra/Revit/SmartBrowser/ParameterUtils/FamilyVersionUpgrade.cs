/*
 * Resaves Revit family files in place so each is written by the running Revit session, and copies
 * the unit settings of a template document into a list of family files. Both batch operations
 * follow the same pattern. They subscribe the failure and dialog handlers, loop over the paths
 * behind a cancellable progress window, then unsubscribe and show a summary. They can then delete
 * backup files and write and show any accumulated log text. The two static flags are set from the
 * static event handlers and read by UpdateFamily, so every instance in the process shares them.
 */
#region Namespaces

using EvriTra.ElementUtils;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.CommonFunctions;
using EvriTra.Revit.SmartBrowser.Controllers;
using EvriTra.Revit.SmartBrowser.Interfaces;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Ab = Autodesk.Revit;
using Progress = EvriTra.ProgressBar.Progress;
using FilteredElementCollector = Autodesk.Revit.DB.FilteredElementCollector;
using FamilyParameter = Autodesk.Revit.DB.FamilyParameter;
using FamilyType = Autodesk.Revit.DB.FamilyType;
using DocumentPreviewSettings = Autodesk.Revit.DB.DocumentPreviewSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using SaveOptions = Autodesk.Revit.DB.SaveOptions;
using ElementId = Autodesk.Revit.DB.ElementId;
using View = Autodesk.Revit.DB.View;
using View3D = Autodesk.Revit.DB.View3D;
using ProgressUtilities = EvriTra.Revit.Extentions.Utilities.ProgressUtilities;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

#endregion

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    public class FamilyVersionUpgrade
    {
        #region Variables declaration

        /// <summary>
        /// Created in both constructors; both batch operations use it to delete backup files under
        /// the root path when the caller asks for it.
        /// </summary>
        private IBackupsController _backupsController;
        string XMLFilePath = string.Empty;
        string _filters = "*.rfa";

        /// <summary>
        /// Static so the static DocumentSavedAs and DialogBoxShowing handlers can set them;
        /// UpdateFamily reads and clears them after each save.
        /// </summary>
        static Boolean _saved = false;
        static Boolean _isBuckUp = false;
        Int32 updatedSuccesfuly = 0;
        Int32 createdParametersSuccesfuly = 0;
        /// <summary>
        /// Total shown in the per-file progress comment; it is the full path count, including
        /// backup files that are later skipped.
        /// </summary>
        Int32 filesToUpdateCount;
        UIDocument _uiDocument = null;

        #endregion

        #region Properties
        #endregion

        #region Constructors

        public FamilyVersionUpgrade()
        {
            _backupsController = new BackupsController();
        }

        /// <summary>
        /// Runs the whole resave batch inside the constructor, so constructing an instance performs
        /// the upgrade, shows its summary and writes the log before returning.
        /// </summary>
        internal FamilyVersionUpgrade(UIApplication uiApp, List<String> rfaFilePaths, bool deleteBuckupFiles, String rootPath, string filters)
        {
            _backupsController = new BackupsController();
            _uiDocument = uiApp.ActiveUIDocument;
            Int32 filesCount = rfaFilePaths.Count();
            filesToUpdateCount = filesCount;
            _filters = filters;

            // The handlers stay attached only for the loop below; they are detached again after
            // it, including when the user cancels and the loop breaks.
            uiApp.Application.FailuresProcessing += Application_FailuresProcessing;
            uiApp.DialogBoxShowing += new EventHandler<DialogBoxShowingEventArgs>(Application_DialogBoxShowing);

            // The marquee style shows activity without a percentage; the cancel button sets
            // Progress.WasTerminatedByUser, which is polled before each file.
            Progress.Show(Localization.GetString("messageBoxCaptionResavingFiles"), true, false);
            Progress.ProgressMargue();
            Progress.ShowCancelButton();
            
            String log = string.Empty;

            for (Int32 i = 0; i < filesCount; i++)
            {
                // Checked before each file, so cancelling lets the current file finish and then
                // stops; the summary, backup deletion and log still run afterwards.
                if (Progress.WasTerminatedByUser)
                {
                    if (Progress.IsShown)
                    {
                        Progress.Hide(true);
                    }
                    break;
                }
                // Backup files are skipped without counting as failures, so the summary compares
                // successes against all paths, e.g. 8 of 10 when two were backups.
                if (!CommonFunctions.CommonFunctions.CheckIfFileIsBackupFile(rfaFilePaths[i]))
                {
                    // Passes a one-based position for the progress text; failures add their reason
                    // to the shared log through the ref parameter.
                    if (UpdateFamily(uiApp, rfaFilePaths[i], i + 1, ref log))
                    {
                        updatedSuccesfuly++;
                    }
                }
            }

            // Detached here so later Revit dialogs and failures outside this batch are handled
            // normally again.
            uiApp.Application.FailuresProcessing -= Application_FailuresProcessing;
            uiApp.DialogBoxShowing -= Application_DialogBoxShowing;

            if (Progress.IsShown)
            {
                Progress.Hide();
            }

            // The first placeholder receives the success count and the second the total number of
            // paths given.
            MessageBox.Show(String.Format(Localization.GetString("messageResavedFilesUpgraded"), updatedSuccesfuly.ToString(), filesCount.ToString()), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            if (deleteBuckupFiles)
            {
                // The controller returns the log with any deletion messages added, so it replaces
                // the current log text.
                log = _backupsController.DeleteBacupFiles(rootPath, filters, log);
            }
            // The log file is written and opened only when at least one file reported an error.
            if (!String.IsNullOrEmpty(log))
            {
                LoggingUtilities.WriteToLogFile(log);
                LoggingUtilities.ViewLogFile();
            }
        }

        #endregion

        /// <summary>
        /// Copies the Units object of the template document into each family file, each inside its
        /// own transaction; if the user cancels, it returns early without the summary, backup
        /// deletion or log output.
        /// </summary>
        internal void TransferUnits(UIApplication uiApp, Document templateDoc, List<string> rfaFilePaths, bool deleteBuckupFiles, string rootPath, string filters)
        {
            string log = string.Empty;
            Int32 filesCount = rfaFilePaths.Count();
            filesToUpdateCount = filesCount;
            _filters = filters;

            uiApp.Application.FailuresProcessing += Application_FailuresProcessing;
            uiApp.DialogBoxShowing += new EventHandler<DialogBoxShowingEventArgs>(Application_DialogBoxShowing);

            ProgressUtilities.ShowProgressWithInit(Localization.GetString("CommandTransferUnits"), rfaFilePaths.Count, true, true);
            ProgressUtilities.SetStatus(String.Format(Localization.GetString("messageTransferingUnitsFromFile"), templateDoc.PathName));

            // The units are read once, and the same object is applied to every target document.
            Units units = templateDoc.GetUnits();
            Int32 progress = 1;
            Int32 succ = 0;
            foreach (String filePath in rfaFilePaths)
            {
                // Unlike the constructor, cancelling here unsubscribes and returns at once, so the
                // results message and the log for files already done are not shown.
                if (Progress.WasTerminatedByUser)
                {
                    if (Progress.IsShown)
                    {
                        Progress.Hide(true);
                    }
                    uiApp.Application.FailuresProcessing -= Application_FailuresProcessing;
                    uiApp.DialogBoxShowing -= Application_DialogBoxShowing;
                    return;
                }
                Boolean opened = false;
                Document doc = null;
                Transaction t = null;
                try
                {
                    ProgressUtilities.SetComment(string.Format(Localization.GetString("messageTransferingUnitsToFile"), progress, rfaFilePaths.Count, filePath), false);

                    // The helper sets the ref flag; the cleanup below closes the document when the
                    // flag is false and saves it but leaves it open when it is true.
                    doc = DocumentUtils.FindOrOpenDocument(filePath, uiApp.Application, ref opened);
                    if (doc != null)
                    {
                        // SetUnits changes the document, so it needs a started transaction; the
                        // success count rises only after Commit returns.
                        t = new Transaction(doc);
                        t.Start(Localization.GetString("CommandTransferUnits"));
                        doc.SetUnits(units);
                        t.Commit();
                        succ++;
                    }
                }
                catch (Exception ex)
                {
                    // A transaction that is still started when the exception is caught is rolled
                    // back, so no partial change is committed.
                    if (t != null && t.GetStatus() == TransactionStatus.Started)
                    {
                        t.RollBack();
                    }
                    // When the flag is false the document is closed without saving, and the
                    // variable is cleared so the finally block does not close it a second time.
                    if (!opened && doc != null)
                    {
                        doc.Close(false);
                        doc = null;
                    }
                    log += string.Format("Units transfer error\r\n{0}", ex.Message) + "\r\n";
                }
                finally
                {
                    // Runs on success and on failure. After a failure with the flag false, doc is
                    // already null; with the flag true, the rolled-back document is still saved.
                    if (doc != null)
                    {
                        if (!opened)
                            doc.Close(true);
                        else
                            doc.Save();
                    }
                }
                progress++;
                ProgressUtilities.IncrementProgressCounter(false);
            }
            ProgressUtilities.Hide();
            
            uiApp.Application.FailuresProcessing -= Application_FailuresProcessing;
            uiApp.DialogBoxShowing -= Application_DialogBoxShowing;

            MessageBox.Show(string.Format(Localization.GetString("messageTransferedUnits"), succ.ToString(), filesCount.ToString()), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            if (deleteBuckupFiles)
            {
                log = _backupsController.DeleteBacupFiles(rootPath, filters, log);
            }
            if (!String.IsNullOrEmpty(log))
            {
                LoggingUtilities.WriteToLogFile(log);
                LoggingUtilities.ViewLogFile();
            }
        }

        /// <summary>
        /// Lets batch commits go through without user interaction: warnings are deleted and errors
        /// are given their default resolution before the commit proceeds.
        /// </summary>
        void Application_FailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {
            FailuresAccessor fas = e.GetFailuresAccessor();
            if (fas != null)
            {
                IList<FailureMessageAccessor> fme = new List<FailureMessageAccessor>();
                fme = fas.GetFailureMessages();
                // With no messages there is nothing to resolve, so Revit continues its normal
                // processing.
                if (fme.Count == 0)
                {
                    e.SetProcessingResult(FailureProcessingResult.Continue);
                    return;
                }
                else
                {
                    string transName = fas.GetTransactionName();
                    foreach (FailureMessageAccessor fa in fme)
                    {
                        // Warnings can simply be removed, while errors and more severe failures
                        // need ResolveFailure, which applies the failure's default resolution.
                        if (fa.GetSeverity() is FailureSeverity.Warning)
                        {
                            fas.DeleteWarning(fa);
                        }
                        else
                        {
                            fas.ResolveFailure(fa);
                        }
                    }
                    // After every message has been deleted or resolved, the commit goes ahead
                    // instead of rolling back.
                    e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
                    return;
                }
            }
            else
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
            }
        }

        /// <summary>
        /// Resaves one family over its own path and returns true when a save succeeded; every
        /// failure appends to the log and closes the document unsaved.
        /// </summary>
        internal Boolean UpdateFamily(UIApplication uiApp, String filePath, Int32 i, ref String log)
        {
            // A file that cannot be made writable is logged and skipped before it is ever opened.
            if (!InputOutputUtilities.RemoveReadOnlyAtribute(filePath))
            {
                log += string.Format("File '{0}' is set to be read only\r\n", filePath);
                return false;
            }

            Ab.DB.Document familyDoc = null;

            try
            {
                if (Progress.IsShown)
                {
                    // With position 3 and 10 files the comment reads "3 / 10 " followed by the
                    // path.
                    Progress.SetComment(i.ToString() + " / " + filesToUpdateCount.ToString() + " " + filePath);
                }

                familyDoc = uiApp.Application.OpenDocumentFile(filePath);
                // The static handler sets _saved once Revit reports a completed SaveAs.
                familyDoc.DocumentSavedAs += familyDoc_DocumentSavedAs;

                // Keeps the family's preview view, or picks a printable one, so the resaved file
                // keeps a thumbnail; overwrite is required because the target is the source path.
                Ab.DB.SaveAsOptions view = SetPreviewImageForSaveAsOptions(familyDoc);
                view.OverwriteExistingFile = true;

                try
                {
                    // Saving a family opened in this session over its own path writes it in the
                    // format of the running Revit version.
                    familyDoc.SaveAs(filePath, view);
                }
                catch (Exception ex)
                {
                    log += string.Format("Document '{0}' Save error\r\n", filePath) + ex.Message + "\r\n";

                    // A failed save is retried once with the same options; if the retry also
                    // fails, the document is closed unsaved and false is returned.
                    try
                    {
                        familyDoc.SaveAs(filePath, view);
                    }
                    catch (Exception ex2)
                    {
                        log += string.Format("Document '{0}' Save error\r\n", filePath) + ex2.Message + "\r\n";
                        familyDoc.Close(false);
                        _isBuckUp = false;
                        return false;
                    }
                }
                
                // The backup flag, set when the save-location dialog was cancelled, is cleared so
                // the next file starts with it false.
                if (_saved || _isBuckUp)
                {
                    _isBuckUp = false;
                }
                // The changes are already on disk, so the document is closed without saving again.
                familyDoc.Close(false);
                return true;
            }
            catch (Exception exc)
            {
                log += string.Format("Unexpected error in '{0}'\r\n", filePath) + exc.Message + "\r\n";
                if (familyDoc != null)
                {
                    familyDoc.Close(false);
                }
            }
            return false;
        }

        /// <summary>
        /// Builds SaveAsOptions with a preview view. It uses the saved preview view if it still
        /// resolves to an element. Otherwise it takes the first printable 3D view, and if none
        /// exists, the first other printable view. With no printable view at all, the options carry
        /// no preview id.
        /// </summary>
        internal static Ab.DB.SaveAsOptions SetPreviewImageForSaveAsOptions(Ab.DB.Document familyDocument)
        {
            Ab.DB.ElementId viewId = Ab.DB.ElementId.InvalidElementId;
            // attempt to get existing preview image settings
            Ab.DB.ElementId thumbId = null;

            // Any exception while reading the preview settings is ignored, which leaves the id
            // invalid so the view search below runs.
            try
            {
                DocumentPreviewSettings settings = familyDocument.GetDocumentPreviewSettings();
                if (settings != null)
                {
                    viewId = settings.PreviewViewId;
                }
            }
            catch
            {
            }
            // A stored id counts only if it still resolves to an element in this document.
            if (viewId != null && viewId != ElementId.InvalidElementId &&
                CollectorUtils.GetElement(familyDocument, viewId) != null)
            {// Previous settings found
                thumbId = viewId;
            }
            else
            {// If no previous settings exist use the first printable 3D view,
             // otherwise the first other printable view.
                List<Ab.DB.View> floorPlanViews = new List<Ab.DB.View>();
                // OfClass narrows this collector to View elements, and the foreach below walks it.
                FilteredElementCollector views = new FilteredElementCollector(familyDocument);
                views.OfClass(typeof(View)).ToElements();

                View firstView = null;

                // Views are taken in collector order: the first printable 3D view wins at once,
                // and printable non-3D views are kept as the fallback.
                foreach (View v in views)
                {
                    if (v.CanBePrinted)
                    {
                        if (v is Ab.DB.View3D)
                        {
                            thumbId = v.Id;
                            break;
                        }
                        else
                        {
                            floorPlanViews.Add(v);
                        }
                    }
                }
                // The first printable non-3D view is used only when no printable 3D view was
                // found.
                if (thumbId == null)
                {
                    if (floorPlanViews != null && floorPlanViews.Count > 0)
                    {
                        thumbId = floorPlanViews[0].Id;
                        if (firstView == null)
                        {
                            firstView = CollectorUtils.GetElement(familyDocument, thumbId) as View;
                        }
                    }
                }
            }

            var view = new Ab.DB.SaveAsOptions();

            // When no view was found, PreviewViewId is left at the default of the new options.
            if (thumbId != null && thumbId != Ab.DB.ElementId.InvalidElementId)
            {
                view.PreviewViewId = thumbId;
            }
            return view;
        }

        /// <summary>
        /// Same view choice as SetPreviewImageForSaveAsOptions, but it returns SaveOptions for a
        /// plain Save instead of SaveAs.
        /// </summary>
        public static Ab.DB.SaveOptions SetPreviewImageForSaveOptions(Ab.DB.Document familyDocument)
        {
            Ab.DB.ElementId viewId = Ab.DB.ElementId.InvalidElementId;
            // attempt to get existing preview image settings
            Ab.DB.ElementId thumbId = null;

            try
            {
                DocumentPreviewSettings settings = familyDocument.GetDocumentPreviewSettings();
                if (settings != null)
                {
                    viewId = settings.PreviewViewId;
                }
            }
            catch
            {
            }
            if (viewId != null && viewId != ElementId.InvalidElementId &&
                CollectorUtils.GetElement(familyDocument, viewId) != null)
            {// Previous settings found
                thumbId = viewId;
            }
            else
            {// If no previous settings exist use the first printable 3D view,
             // otherwise the first other printable view.
                List<Ab.DB.View> floorPlanViews = new List<Ab.DB.View>();
                FilteredElementCollector views = new FilteredElementCollector(familyDocument);
                views.OfClass(typeof(View)).ToElements();

                View firstView = null;

                foreach (View v in views)
                {
                    if (v.CanBePrinted)
                    {
                        if (v is View3D)
                        {
                            thumbId = v.Id;
                            break;
                        }
                        else
                        {
                            floorPlanViews.Add(v);
                        }
                    }
                }
                if (thumbId == null)
                {
                    if (floorPlanViews != null && floorPlanViews.Count > 0)
                    {
                        thumbId = floorPlanViews[0].Id;
                        firstView = CollectorUtils.GetElement(familyDocument, thumbId) as View;
                    }
                }
            }

            var view = new SaveOptions();
            if (thumbId != null && thumbId != ElementId.InvalidElementId)
            {
                view.PreviewViewId = thumbId;
            }
            return view;
        }

        /// <summary>
        /// Records that a SaveAs completed; UpdateFamily checks this flag together with the backup
        /// flag after saving.
        /// </summary>
        static void familyDoc_DocumentSavedAs(object sender, Ab.DB.Events.DocumentSavedAsEventArgs e)
        {
            _saved = true;
        }

        /// <summary>
        /// Answers known task dialogs during the batch so no dialog waits for the user; the dialog
        /// id and message are compared case-insensitively.
        /// </summary>
        public static void Application_DialogBoxShowing(object sender, DialogBoxShowingEventArgs e)
        {
            TaskDialogShowingEventArgs te = e as TaskDialogShowingEventArgs;
            String message = String.Empty;

            if (te != null)
            {
                // The save-location confirmation is cancelled and the backup flag is set, which
                // UpdateFamily clears after its save.
                if (te.DialogId.ToLower().Equals("TaskDialog_Confirm_Save_Location".ToLower()))
                {
                    te.OverrideResult((int)TaskDialogResult.Cancel);
                    _isBuckUp = true;
                }
                else if (te.DialogId.ToLower() == "TaskDialog_CSVMsg_FileMissing".ToLower())
                {
                    // The missing-CSV dialog is dismissed with Close.
                    te.OverrideResult((int)TaskDialogResult.Close);
                }
                else if (te.Message != null && !string.IsNullOrEmpty(te.Message) && te.Message.ToLower().Contains("is corrupt and needs to be manually recovered".ToLower()))
                {
                    // Cancelling a corrupt-file dialog can throw; the exception message is kept
                    // locally and is not rethrown.
                    try
                    {
                        te.OverrideResult((int)TaskDialogResult.Cancel);
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                }
            }
        }
    }
}
