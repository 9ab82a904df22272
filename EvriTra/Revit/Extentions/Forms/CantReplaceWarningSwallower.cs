using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace EvriTra.Revit.Extentions.Forms
{
    public class CantReplaceWarningSwallower : IFailuresPreprocessor
    {
        /// <summary> 
        /// Rolls the transaction back when failures cannot be resolved or a family type cannot be made.
        ///</summary>
        /// <param name="failuresAccessor">manage a group of messages</param>
        /// 
        /// <returns>whether processing continues or the transaction is rolled back</returns>
        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            IList<FailureResolutionType> failureResolutionTypes = new List<FailureResolutionType>();
            IList<FailureMessageAccessor> failureMessageAccessors = new List<FailureMessageAccessor>();

            IList<FailureMessageAccessor> failures = failuresAccessor.GetFailureMessages();
            failuresAccessor.GetTransactionName();

            foreach (FailureMessageAccessor failureMessageAccessor in failures)
            {
                // A failure with three or more attempted resolutions counts as unresolvable. The
                // first one found shows a dialog and rolls back, so later messages are never
                // checked.
                int count = failuresAccessor.GetAttemptedResolutionTypes(failureMessageAccessor).Count;
                if (count >= 3)
                {
                    TaskDialog.Show("Error", "Cannot resolve failures - transaction will be rolled back.");
                    return FailureProcessingResult.ProceedWithRollBack;
                }

                FailureDefinitionId failureId1 = failureMessageAccessor.GetFailureDefinitionId();
                // A failure to make a family type rolls back silently, without the dialog.
                if (failureId1 == BuiltInFailures.FamilyFailures.CannotMakeTypeCB)
                {
                    return FailureProcessingResult.ProceedWithRollBack;
                }
            }
            // Reached only when no message matched either rule. No failure is altered here.
            return FailureProcessingResult.Continue;
        }

    }
}
