/*
 * Opens each family file from a given set, adds a version parameter and an update-timestamp
 * parameter, and saves the file back over itself. It can then delete numbered copies of .rfa files
 * found under a root folder. All the work runs inside the constructor: it subscribes
 * Application_DialogBoxShowing, calls UpdateFamily for each path under a cancellable progress
 * window, unsubscribes, and reports counts. UpdateFamily makes the file writable through
 * MakeFileWriteble, picks a preview view, and adds both parameters through CreateVersionParameters
 * inside one transaction before saving. Instance counters collect results for the summary boxes,
 * and two static flags are shared with the static event handlers.
 */
using EvriTra.ElementExtentions;
using EvriTra.ElementUtils;
using EvriTra.ProgressBar;
using EvriTra.Revit.Extentions;
using EvriTra.Revit.SmartBrowser.CgTraderWeb;
using EvriTra.Revit.SmartBrowser.FailuresHandling;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    internal class UpdateFamilyManager
    {
        /// <summary>
        /// Set by familyDoc_DocumentSavedAs. It is static because that handler is static and is
        /// attached to each family document that gets opened.
        /// </summary>
        private static bool _saved;
        /// <summary>
        /// Set by Application_DialogBoxShowing when it cancels the save-location confirmation
        /// dialog, and cleared again after each save attempt in UpdateFamily.
        /// </summary>
        private static bool _isBuckUp;
        /// <summary>
        /// Counts files that UpdateFamily reported as saved. A file can count here even when its
        /// parameter transaction was rolled back.
        /// </summary>
        private int updatedSuccesfuly;
        /// <summary>
        /// Counts files whose two parameters were both present or created, so that their
        /// transaction was committed.
        /// </summary>
        private int createdParametersSuccesfuly;
        /// <summary>
        /// Together with buckupFilesCount, this is filled by DeleteFiles: files that match the
        /// numbered-name pattern, and how many of those were actually removed.
        /// </summary>
        private int deletedFiles;
        private int buckupFilesCount;
        /// <summary>
        /// Total number of files, used in the "i / total" progress text.
        /// </summary>
        private int filesToUpdateCount;

        private string XMLFilePath = string.Empty;
        UIDocument _uiDocument;
        internal UpdateFamilyManager()
        {

        }

        /// <summary>
        /// Runs the whole batch on construction. rootPath is only read when deleteBuckupFiles is
        /// true.
        /// </summary>
        internal UpdateFamilyManager(UIApplication uiApp, HashSet<string> rfaFilePaths, bool deleteBuckupFiles, string rootPath)
        {
            

            _uiDocument = uiApp.ActiveUIDocument;
            int filesCount = rfaFilePaths.Count;
            filesToUpdateCount = filesCount;
            // The dialog handler stays attached only during the update loop, so it can cancel
            // save-location and corrupt-file dialogs raised while families are opened and saved.
            uiApp.DialogBoxShowing += Application_DialogBoxShowing;

            Progress.Show(Ac.Mui.Localization.GetString("messageBoxCaptionResavingFiles"), true, false);
            Progress.ProgressMargue();
            Progress.ShowCancelButton();
            bool isProgressTerminatedByUser = false;
            bool closeDoc = false;
            // Paths are read by position through ElementAt, so files are processed in the set's
            // enumeration order. Example: three paths give the progress comments 1 / 3, 2 / 3 and
            // 3 / 3.
            for (int i = 0; i < filesCount; i++)
            {
                // Cancellation is checked before each file, so a file already in progress finishes
                // first. After a cancel, the summaries and the deletion pass are skipped, but the
                // log is still shown.
                if (Progress.WasTerminatedByUser)
                {
                    if (Progress.IsShown)
                    {
                        Progress.Hide(true);
                    }
                    isProgressTerminatedByUser = true;
                    break;
                }

                if (UpdateFamily(uiApp, rfaFilePaths.ElementAt(i).ToString(), i + 1, closeDoc))
                    updatedSuccesfuly++;
            }
            uiApp.DialogBoxShowing -= Application_DialogBoxShowing;
            if (!isProgressTerminatedByUser)
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
                MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageResavedFiles"),
                updatedSuccesfuly.ToString(), createdParametersSuccesfuly.ToString(), filesCount.ToString()), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (deleteBuckupFiles)
                {
                    HashSet<string> filesToDelete = new HashSet<string>();
                    // The scan covers every .rfa file under rootPath, recursively, not only the
                    // files just updated. DeleteFiles then filters them by name.
                    foreach (string file in Directory.GetFiles(rootPath, "*.rfa", SearchOption.AllDirectories))
                    {
                        filesToDelete.Add(file);
                    }
                    Progress.Show(Ac.Mui.Localization.GetString("messageBoxCaptionDeleting"), true, false);
                    Progress.ProgressMargue();
                    DeleteFiles(filesToDelete, uiApp);
                    if (Progress.IsShown)
                    {
                        Progress.Hide();
                    }

                    MessageBox.Show(string.Format(
                   Ac.Mui.Localization.GetString("messageDeletedFiles"), deletedFiles.ToString(), buckupFilesCount.ToString()), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
            // Runs on both the completed path and the cancelled path.
            LoggingUtilities.ViewLogFile();
        }

        /// <summary>
        /// Returns true only when the family was saved back to filePath; i is the 1-based position
        /// used in the progress text. A parameter failure does not make it return false: the
        /// transaction is rolled back and the file is still saved.
        /// </summary>
        internal bool UpdateFamily(UIApplication uiApp, string filePath, int i, bool closeDoc)
        {
            if (!MakeFileWriteble(filePath))
            {
                LoggingUtilities.WriteToLogFileMessage("File is set to be read only", filePath);

                return false;
            }

            Document familyDoc = null;
            Transaction trans = null;
            try
            {
                if (Progress.IsShown)
                {
                    Progress.SetComment(i.ToString() + " / " + filesToUpdateCount.ToString() + " " + filePath);
                }

                familyDoc = uiApp.Application.OpenDocumentFile(filePath);
                familyDoc.DocumentSavedAs += familyDoc_DocumentSavedAs;

                List<View> views = new List<View>();
                FilteredElementCollector viewCollector = new FilteredElementCollector(familyDoc);
                viewCollector.OfClass(typeof(View)).ToElements();
                ElementId activeViewId = null;
                View originalView = null;
                // Picks the preview view. The first printable 3D view wins at once; otherwise the
                // first printable non-3D view is used. Example: Plan then 3D (both printable)
                // gives the 3D view, while Plan and Elevation alone give Plan.
                foreach (View view in viewCollector)
                {
                    if (view.CanBePrinted)
                    {
                        if (view is View3D)
                        {
                            activeViewId = view.Id;
                            break;
                        }
                        views.Add(view);
                    }
                }
                if (activeViewId == null && views != null && views.Count > 0)
                {
                    activeViewId = views[0].Id;
                    if (originalView == null)
                    {
                        originalView = CollectorUtils.GetElement(familyDoc, activeViewId) as View;
                    }
                }
                trans = new Transaction(familyDoc);
                FailureHandlingOptions transOptions = trans.GetFailureHandlingOptions();
                // Failures raised during the transaction go to FailureManagerForUpdate.
                // Clear-after-rollback drops the failure messages when the transaction is rolled
                // back.
                transOptions.SetFailuresPreprocessor(new FailureManagerForUpdate());
                transOptions.SetClearAfterRollback(true);
                trans.SetFailureHandlingOptions(transOptions);

                trans.Start("Family Update");

                // Both parameters are added in one transaction, so if either fails both are
                // undone. The timestamp is passed as a string and therefore becomes a text
                // parameter.
                bool versionParameterSet = CreateVersionParameters(familyDoc, SBGlobalConstants.ParameterName_Version, SBGlobalConstants.ParameterValue_Version);
                bool updateDateParameterSet = CreateVersionParameters(familyDoc, SBGlobalConstants.ParameterName_UpdateDate, Functions.GetTimestampWithMiliseconds(DateTime.Now).ToString());

                if (versionParameterSet && updateDateParameterSet)
                {
                    createdParametersSuccesfuly++;
                    trans.Commit();
                }
                else
                {
                    trans.RollBack();
                }

                SaveAsOptions options = new SaveAsOptions();
                // When no view was found, the preview setting keeps its default.
                if (activeViewId != null)
                {
                    options.PreviewViewId = activeViewId;
                }
                options.OverwriteExistingFile = true;

                // One retry is made. If the retry also fails, the document is closed unsaved and
                // the log line repeats the first exception's message.
                try
                {
                    familyDoc.SaveAs(filePath, options);
                }
                catch (Exception ex)
                {

                    LoggingUtilities.WriteToLogFileMessage("Document Save error\n" + ex.Message, filePath);
                    try
                    {
                        familyDoc.SaveAs(filePath, options);
                    }
                    catch (Exception)
                    {
                        LoggingUtilities.WriteToLogFileMessage("Document Save error\n" + ex.Message, filePath);
                        familyDoc.Close(false);
                        _isBuckUp = false;
                        return false;
                    }

                }

                // Leaves _isBuckUp false before the next file, whether a save event or a cancelled
                // dialog had set it.
                if (_saved || _isBuckUp)
                {
                    _isBuckUp = false;
                }
                familyDoc.Close(false);
                return true;
            }
            catch (Exception ex)
            {
                // Any other failure rolls back a transaction that is still open and closes the
                // document without saving, so no family is left open in the session.
                LoggingUtilities.WriteToLogFileMessage("Unexpected error\n" + ex.Message, filePath);

                if (trans != null)
                    if (trans.GetStatus() == TransactionStatus.Started)
                        trans.RollBack();
                if (familyDoc != null)
                    familyDoc.Close(false);
                return false;
            }
        }

        private static void CloseAllOtherDocuments(UIApplication uiApp)
        {
            foreach (Document doc in uiApp.Application.Documents)
            {
                if (!(doc.Title.ToLower()).Equals(uiApp.ActiveUIDocument.Document.Title.ToLower()))
                {
                    try
                    {
                        doc.Close(true);
                    }
                    catch (Exception ex) { string m = ex.Message; }
                }
            }

        }
        /// <summary>
        /// Deletes only files whose name, split on '.', has at least three parts and whose
        /// second-to-last part is a four-character integer. Example: Chair.0003.rfa yields 0003,
        /// which parses, so the file is counted and deleted; Chair.rfa and Chair.v1ab.rfa are
        /// skipped. Each delete failure is logged and shown in a message box, the loop continues,
        /// and the result is always true.
        /// </summary>
        internal bool DeleteFiles(HashSet<string> rfaFilePathsDelete, UIApplication uiApp)
        {
            int filesCount = rfaFilePathsDelete.Count;
            for (int i = 0; i < filesCount; i++)
            {
                if (InputOutputUtilities.FileExists(rfaFilePathsDelete.ElementAt(i)))
                {
                    // The file name is taken as the text after the last backslash.
                    string[] nameSplitsed = rfaFilePathsDelete.ElementAt(i).Split('\\');
                    string[] nameWithoutSlashSplitsed = nameSplitsed[nameSplitsed.Length - 1].Split('.');
                    if (nameWithoutSlashSplitsed.Length > 2)
                    {
                        object skipObject = null;
                        string countFolderMaybe = (nameWithoutSlashSplitsed[nameWithoutSlashSplitsed.Length - 2]).ToString();
                        if (countFolderMaybe.Length == 4)
                        {
                            try
                            {
                                skipObject = Convert.ToInt32(countFolderMaybe);
                            }
                            catch (Exception)
                            {
                                skipObject = null;
                            }
                        }
                        if (skipObject != null)
                        {
                            buckupFilesCount++;
                            try
                            {
                                if (Progress.IsShown)
                                {
                                    Progress.SetComment(rfaFilePathsDelete.ElementAt(i).ToString());
                                }
                                File.Delete(rfaFilePathsDelete.ElementAt(i).ToString());
                                deletedFiles++;
                            }
                            catch (Exception ex)
                            {

                                LoggingUtilities.WriteToLogFileMessage("BuckUp file delete error\n" + ex.Message, rfaFilePathsDelete.ElementAt(i).ToString());
                                MessageBox.Show((ex.Message), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Error);


                            }
                        }

                    }
                }
            }

            return true;

        }
        private void familyDocument_DocumentSaving(object sender, DocumentSavingEventArgs e)
        {
        }

        /// <summary>
        /// Returns true only for an existing file that is not read-only once the attribute has been
        /// cleared. An empty path or a missing file returns false without any message.
        /// </summary>
        private static bool MakeFileWriteble(string filePath)
        {
            try
            {

                if (!string.IsNullOrEmpty(filePath) && InputOutputUtilities.FileExists(filePath))
                {
                    FileInfo fi = new FileInfo(filePath);
                    if (fi.IsReadOnly)
                    {
                        try
                        {
                            fi.IsReadOnly = false;
                        }
                        catch
                        {
                            // A failed attribute change returns false silently. Only a file that
                            // still reads as read-only on the fresh check shows the warning box.
                            return false;
                        }
                    }
                    {
                        // A new FileInfo re-reads the file's attributes for the check.
                        fi = new FileInfo(filePath);
                        if (fi.IsReadOnly)
                        {
                            MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageFileIsLocked"), filePath), ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        else
                            return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }


        /// <summary>
        /// Returns true when the named parameter already exists, leaving its value unchanged, or
        /// when it was created, even if setting its values failed. Returns false when the family
        /// has no types, when reading the types throws, or when creation fails.
        /// </summary>
        private bool CreateVersionParameters(Document familyDocument, string parameterName, object parameterValue)
        {
            try
            {
                FamilyManager familyManager = familyDocument.FamilyManager;

                try
                {
                    // A family without types is rejected before any parameter is added. Every kind
                    // of exception from this check is logged and returns false.
                    if (familyManager.Types.Size == 0)
                    {
                        LoggingUtilities.WriteToLogFileMessage("Family does not have any type", familyDocument.PathName);
                        return false;
                    }
                }
                catch (ObjectAccessException ex)
                {
                    LoggingUtilities.WriteToLogFileMessage("Family does not have any type. " + ex.Message, familyDocument.PathName);
                    return false;
                }
                catch (AccessViolationException ex)
                {
                    LoggingUtilities.WriteToLogFileMessage("Family does not have any type. " + ex.Message, familyDocument.PathName);
                    return false;
                }
                catch (SystemException ex)
                {
                    LoggingUtilities.WriteToLogFileMessage("Family does not have any type. " + ex.Message, familyDocument.PathName);
                    return false;
                }
                catch (Exception ex)
                {
                    LoggingUtilities.WriteToLogFileMessage("Family does not have any type. " + ex.Message, familyDocument.PathName);
                    return false;
                }

                bool parameterDoesNotExist = true;
                // The name match is exact and case-sensitive.
                foreach (FamilyParameter fammilyParameter in familyManager.Parameters)
                {
                    if (fammilyParameter.Definition.Name.Equals(parameterName))
                    {
                        parameterDoesNotExist = false;
                        break;
                    }
                }
                if (parameterDoesNotExist)
                {
                    FamilyParameter foundFamilyParameter = null;
                    try
                    {
                        // A double becomes a Length type parameter in the Constraints group. Any
                        // other value becomes a Text type parameter in Identity Data and is later
                        // cast to string; a failed cast is caught and logged like any other set
                        // error.
                        if (parameterValue is double)
                        {
                            foundFamilyParameter = familyManager.AddParameter(parameterName, GroupTypeId.Constraints, SpecTypeId.Length, false);
                        }
                        else
                        {
                            foundFamilyParameter = familyManager.AddParameter(parameterName, GroupTypeId.IdentityData, SpecTypeId.String.Text, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggingUtilities.WriteToLogFileMessage("Parameter" + parameterName + " creation error\n" + ex.Message, familyDocument.PathName);
                    }
                    if (foundFamilyParameter != null)
                    {
                        try
                        {
                            if (parameterValue is double)
                            {
                                familyManager.Set(foundFamilyParameter, (double)parameterValue);
                            }
                            else
                            {
                                familyManager.Set(foundFamilyParameter, (string)parameterValue);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggingUtilities.WriteToLogFileMessage("Parameter " + parameterName + " set error\n" + ex.Message, familyDocument.PathName);

                        }
                    }
                    else
                    {
                        LoggingUtilities.WriteToLogFileMessage("Parameter " + parameterName + "was not created", familyDocument.PathName);
                        return false;
                    }
                    // The first Set only wrote the current type. The value is then written to each
                    // family type by switching CurrentType, which leaves the last type in the set
                    // as current.
                    FamilyTypeSet types = familyManager.Types;
                    if (types.Size > 0)
                    {
                        foreach (FamilyType ft in types)
                        {
                            familyManager.CurrentType = ft;
                            try
                            {
                                if (parameterValue is double)
                                {
                                    familyManager.Set(foundFamilyParameter, (double)parameterValue);
                                }
                                else
                                {
                                    familyManager.Set(foundFamilyParameter, (string)parameterValue);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggingUtilities.WriteToLogFileMessage("Parameter " + parameterName + " set error\n" + ex.Message, familyDocument.PathName);
                            }

                        }

                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LoggingUtilities.WriteToLogFileMessage("Parameter creation and set error\n" + ex.Message, familyDocument.PathName);
                return false;
            }

        }


        /// <summary>
        /// Attached in UpdateFamily to each family document it opens.
        /// </summary>
        private static void familyDoc_DocumentSavedAs(object sender, DocumentSavedAsEventArgs e)
        {
            _saved = true;
        }

        /// <summary>
        /// Handles task dialogs only; other kinds of dialog pass through untouched. Matching on the
        /// dialog id and on the message text ignores case.
        /// </summary>
        public static void Application_DialogBoxShowing(object sender, DialogBoxShowingEventArgs e)
        {
            TaskDialogShowingEventArgs t = e as TaskDialogShowingEventArgs;
            string message = string.Empty;
            if (t != null)
            {
                // Cancels the confirm-save-location dialog and records this in _isBuckUp.
                if (t.DialogId.ToLower().Equals("TaskDialog_Confirm_Save_Location".ToLower()))
                {
                    t.OverrideResult((int)TaskDialogResult.Cancel);
                    _isBuckUp = true;
                    return;
                }

                if (t != null)
                {
                    if (!string.IsNullOrEmpty(t.Message))
                    {
                        // Cancels the prompt about a corrupt file. If overriding the result
                        // throws, the exception is swallowed and the dialog is left to show.
                        if (t.Message.ToLower().Contains("is corrupt and needs to be manually recovered".ToLower()))
                        {
                            try
                            {
                                t.OverrideResult((int)TaskDialogResult.Cancel);
                            }
                            catch (Exception ex)
                            {
                                string msg = ex.Message;
                            }
                        }
                    }
                }
            }
        }
    }
}
