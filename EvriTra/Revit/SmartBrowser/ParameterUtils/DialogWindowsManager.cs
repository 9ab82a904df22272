using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Events;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    /// <summary>
    /// Answers the host's dialogs and failure messages while families are read in a batch, so that
    /// no dialog stops the batch.
    /// </summary>
    public static class DialogWindowsManager
    {
        // The host's answer code for OK.
        private const int DialogResultOk = 1;
        // The host's answers to "the family already exists": the first and second command links.
        private const string DialogIdFamilyAlreadyExists = "TaskDialog_Family_Already_Exists";
        private const int OverwriteExistingVersion = 1001;
        private const int OverwriteExistingVersionAndParameterValues = 1002;

        /// <summary>The host's journal of the session a batch runs in.</summary>
        public static string JournalFile { get; set; }

        // Off while the add-in shows a dialog of its own, which the user answers.
        private static bool _handleDialogBoxShowing = true;

        public static void SetHandleDialogBoxShowing(bool handleDialogBoxShowing)
        {
            _handleDialogBoxShowing = handleDialogBoxShowing;
        }

        public static void Application_DialogBoxShowing(object sender, DialogBoxShowingEventArgs e)
        {
            if (!_handleDialogBoxShowing)
            {
                return;
            }
            e.OverrideResult(DialogResultOk);
        }

        /// <summary>
        /// Reloading a family that is in the project overwrites it and its parameter values.
        /// </summary>
        public static void Application_DialogBoxShowingFamilyReloadOvevrite(object sender, DialogBoxShowingEventArgs e)
        {
            if (!_handleDialogBoxShowing)
            {
                return;
            }
            e.OverrideResult(e.DialogId == DialogIdFamilyAlreadyExists ? OverwriteExistingVersionAndParameterValues : DialogResultOk);
        }

        /// <summary>
        /// Reloading a family that is in the project overwrites it and keeps its parameter values.
        /// </summary>
        public static void Application_DialogBoxShowingFamilyReload(object sender, DialogBoxShowingEventArgs e)
        {
            if (!_handleDialogBoxShowing)
            {
                return;
            }
            e.OverrideResult(e.DialogId == DialogIdFamilyAlreadyExists ? OverwriteExistingVersion : DialogResultOk);
        }

        /// <summary>
        /// Warnings are deleted and errors resolved with their default resolution; with no
        /// failures the transaction simply continues.
        /// </summary>
        public static void Application_FailuresProcessing(object sender, FailuresProcessingEventArgs e)
        {
            var failuresAccessor = e.GetFailuresAccessor();
            if (failuresAccessor == null || failuresAccessor.GetFailureMessages().Count == 0)
            {
                e.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            foreach (var failure in failuresAccessor.GetFailureMessages())
            {
                if (failure.GetSeverity() == FailureSeverity.Warning)
                {
                    failuresAccessor.DeleteWarning(failure);
                }
                else
                {
                    failuresAccessor.ResolveFailure(failure);
                }
            }
            e.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
        }
    }
}
