/*
 * Handles the failures Revit raises when a transaction commits. It walks the transaction's failure
 * messages in order and deletes each warning. The first error whose ID is in a fixed set of group,
 * constraint and family failures is logged to the file path given at construction, then resolved,
 * and the commit proceeds. If a message already has three or more attempted resolutions, a
 * localized dialog is shown and the commit proceeds. Otherwise Revit's normal failure handling
 * continues.
 */
using System.Collections.Generic;
using System.Text;

using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Ac.Mui;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.SmartBrowser.FailuresHandling
{
    public class FailureManagerForUpdate : IFailuresPreprocessor
    {
        /// <summary>
        /// Stays empty when the parameterless constructor is used, yet is still passed to the
        /// logger.
        /// </summary>
        private string _filePath = string.Empty;

        public FailureManagerForUpdate() { }

        public FailureManagerForUpdate(string filePath)
        {
            this._filePath = filePath;
        }  
        
        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            List<FailureResolutionType> failRes =   new List<FailureResolutionType>();
         
            List<FailureMessageAccessor > failures =new List<FailureMessageAccessor>();

            IList<FailureMessageAccessor> failList = failuresAccessor.GetFailureMessages();

            string anyString = failuresAccessor.GetTransactionName();

            foreach (FailureMessageAccessor failureMesg in failList)
            {
                // This check runs before the severity check, so it applies to warnings and errors
                // alike. After three resolution attempts on one message, the user is told and the
                // commit is forced instead of another retry.
                if (failuresAccessor.GetAttemptedResolutionTypes(failureMesg).Count >= 3)
                {
                    TaskDialog.Show(
            ConfigAppDomain.GetComponentDisplayName(),
            Ac.Mui.Localization.GetString("messageFailureResolveFail"));

                    return FailureProcessingResult.ProceedWithCommit;
                }               

                if (failureMesg.GetSeverity() == FailureSeverity.Warning)
                {
                    // At this point in time failuresAccessor can delete
                    // all warnings.
                    failuresAccessor.DeleteWarning(failureMesg);
                }

                else
                {
        
                    FailureDefinitionId failureID = failureMesg.GetFailureDefinitionId();
                    
                    // Only these error IDs are resolved here; any other error falls through
                    // untouched and is left to Revit.
                    if (failureID == BuiltInFailures.GroupFailures.CannotRemoveGroupMemberConstraint
                        || failureID == BuiltInFailures.GroupFailures.AtomViolationWhenMultiPlacedInstances
                        || failureID == BuiltInFailures.GroupFailures.AtomTouchedNotAllowed
                        || failureID == BuiltInFailures.GroupFailures.AtomTouchedNotAllowedDelete

                        || failureID == BuiltInFailures.ConstraintFailures.UndeletedConstraints
                        || failureID == BuiltInFailures.FamilyFailures.FamilyParameterNoExist
                        || failureID == BuiltInFailures.FamilyFailures.CannotMakeTypeCB
                        || failureID == BuiltInFailures.FamilyFailures.CannotMakeType

                        || failureID == BuiltInFailures.FamilyFailures.DeletingBadFamType
                        || failureID == BuiltInFailures.FamilyFailures.DeletingBadFamTypeDumped)
                    {
                        
                        // This is for logging
                        try
                        {
                            // Logging errors are swallowed so a log problem cannot block the
                            // resolution below.
                            LoggingUtilities.WriteToLogFileMessage(failureMesg.ToString(), this._filePath);
                        }
                        catch
                        {

                        }

                        failuresAccessor.ResolveFailure(failureMesg);
                        // Returning here leaves any later messages in the list unexamined in this
                        // pass.
                        return FailureProcessingResult.ProceedWithCommit;
                    }

                }
                

            }
            

            return FailureProcessingResult.Continue;
        }
    }
}
