/*
 * Prepares and applies parameter and category edits on a Revit family document, driven by a family
 * model held in memory. CollectFamilyParameterData walks the model's family-level and per-type
 * ParameterData entries, sorts each into action lists by its parameterState flags and status, and
 * keeps the first entry per parameter name. ChangeCategory sets the family document's category
 * from the model's CategoryID. ReplaceParametersWithEquivalents swaps shared parameters for family
 * parameters inside one sub-transaction, finding each one through GetParameter, which falls back
 * to former names. Failures are reported through AddMessageToErrorMessagesAndLogFile into a shared
 * errorMessage string rather than thrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.ElementUtils;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils;

public partial class FamilyUtility
{
    /// <summary>
    /// Builds a FamilyParameterData whose lists hold the ParameterData entries that need each kind
    /// of action. One entry can land in several lists: a parameter that is replaced, locked and
    /// modified can be queued for replacement, locking and modification at once. Returns null if
    /// anything outside the per-list blocks throws.
    /// </summary>
    private static FamilyParameterData CollectFamilyParameterData(oFamily family)
    {
        FamilyParameterData familyParameterData = new FamilyParameterData();

        try
        {
            List<ParameterData> parametersForRemove = new List<ParameterData>();
            List<ParameterData> familyParametersForCreation = new List<ParameterData>();
            List<ParameterData> sharedParametersForCreation = new List<ParameterData>();
            List<ParameterData> parametersChangedValue = new List<ParameterData>();
            List<ParameterData> parametersForRename = new List<ParameterData>();
            List<ParameterData> parametersForModification = new List<ParameterData>();
            List<ParameterData> parametersForFormulaAdd = new List<ParameterData>();
            List<ParameterData> parametersForFormulaRemove = new List<ParameterData>();
            List<ParameterData> parametersForReplace = new List<ParameterData>();
            List<ParameterData> parametersForLock = new List<ParameterData>();
            List<ParameterData> parametersConvertToShared = new List<ParameterData>();
            List<ParameterData> parametersChangeTooltip = new List<ParameterData>();

            // Family-level parameters are checked only for changedValue. Every other action comes
            // from the per-type parameters below.
            if (!CollectionUtils.IsNullOrEmptyIList(family.FamilyParameters))
            {
                foreach (ParameterData fp in family.FamilyParameters)
                {
                    if (fp != null && fp.parameterState != null && fp.parameterState.changedValue)
                        parametersChangedValue.Add(fp);
                }
            }

            if (family.Types != null)
            {
                // The same parameter name can appear once in every type, which is why each list is
                // reduced to one entry per name after this loop.
                foreach (oType ft in family.Types)
                {
                    if (ft != null &&
                        ft.Parameters != null)
                    {
                        foreach (ParameterData fp in ft.Parameters)
                        {
                            if (fp != null &&
                                fp.parameterState != null)
                            {
                                // A type change is handled by removal alone, so continue skips
                                // every other classification for that entry.
                                if (fp.parameterState.parameterStatus == ActionStatus.ParameterTypeChanged)
                                {
                                    parametersForRemove.Add(fp);
                                    continue;
                                }

                                // The three branches exclude each other. A FormulaAdd status goes
                                // to familyParametersForCreation and a FormulaRemove status goes
                                // to sharedParametersForCreation, unless missingParam is set.
                                // changedValue is recorded only when neither of those two matched,
                                // so a missing FormulaAdd parameter can still be queued as a value
                                // change.
                                if (!fp.parameterState.missingParam &&
                                         fp.parameterState.parameterStatus == ActionStatus.FormulaAdd)
                                {
                                    familyParametersForCreation.Add(fp);
                                }
                                else if (!fp.parameterState.missingParam &&
                                         fp.parameterState.parameterStatus == ActionStatus.FormulaRemove)
                                {
                                    sharedParametersForCreation.Add(fp);
                                }
                                else if (fp.parameterState.changedValue)
                                    parametersChangedValue.Add(fp);

                                // replaceParam takes precedence over renamedParameter, so an entry
                                // flagged for both is replaced and never renamed. Within
                                // replacements, ReplaceWrongTypeAndData goes to conversion to
                                // shared and any other status goes to parametersForReplace.
                                if (fp.parameterState.replaceParam)
                                {
                                    if (fp.parameterState.parameterStatus == ActionStatus.ReplaceWrongTypeAndData)
                                    {
                                        parametersConvertToShared.Add(fp);
                                    }
                                    else
                                    {
                                        // Keeps only the first entry per name while the list is
                                        // built. The GroupBy further down gives the same result,
                                        // so either check alone leaves one entry per name.
                                        if (!parametersForReplace.Any(x => x.ParameterName == fp.ParameterName))
                                        {
                                            parametersForReplace.Add(fp);
                                        }
                                    }
                                }
                                else if (fp.parameterState.renamedParameter)
                                {
                                    parametersForRename.Add(fp);
                                }

                                // The four excluded statuses each have their own list below:
                                // formula add, formula remove, convert to shared and tooltip
                                // change. A modified entry with one of those statuses stays out of
                                // the generic modification list.
                                if (fp.parameterState.modified &&
                                    fp.parameterState.parameterStatus != ActionStatus.OldParamExistingModified &&
                                    fp.parameterState.parameterStatus != ActionStatus.NewParamExistingModified &&
                                    fp.parameterState.parameterStatus != ActionStatus.ReplaceWrongTypeAndData &&
                                    fp.parameterState.parameterStatus != ActionStatus.ModifyOldParameter)
                                {
                                    parametersForModification.Add(fp);
                                }

                                // A modified ReplaceWrongTypeAndData entry with replaceParam set
                                // was already added above, so it is added twice here; the dedup
                                // step collapses the two.
                                if (fp.parameterState.modified &&
                                    fp.parameterState.parameterStatus == ActionStatus.ReplaceWrongTypeAndData)
                                {
                                    parametersConvertToShared.Add(fp);
                                }

                                // These status checks don't depend on modified, so an entry is
                                // queued whenever its status matches.
                                if (fp.parameterState.parameterStatus == ActionStatus.OldParamExistingModified)
                                {
                                    parametersForFormulaAdd.Add(fp);
                                }

                                if (fp.parameterState.parameterStatus == ActionStatus.NewParamExistingModified)
                                {
                                    parametersForFormulaRemove.Add(fp);
                                }

                                if (fp.parameterState.parameterStatus == ActionStatus.ModifyOldParameter)
                                {
                                    parametersChangeTooltip.Add(fp);
                                }

                                // Locking is independent of every other action and can add an
                                // entry that is already queued elsewhere.
                                if (fp.parameterState.lockParameter)
                                {
                                    parametersForLock.Add(fp);
                                }
                            }
                        }
                    }
                }
            }

            // Each block keeps the first entry per ParameterName, in the order the entries were
            // met. If a block throws, the matching property of familyParameterData is left
            // unassigned and the other lists are still filled.
            if (parametersForRemove != null)
            {
                try
                {
                    parametersForRemove = parametersForRemove.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.parametersForRemove = parametersForRemove;
                }
                catch
                {
                }
            }

            if (familyParametersForCreation != null)
            {
                try
                {
                    familyParametersForCreation = familyParametersForCreation.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.familyParametersForCreation = familyParametersForCreation;
                }
                catch
                {
                }
            }

            if (sharedParametersForCreation != null)
            {
                try
                {
                    sharedParametersForCreation = sharedParametersForCreation.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.sharedParametersForCreation = sharedParametersForCreation;
                }
                catch
                {
                }
            }

            if (parametersChangedValue != null)
            {
                try
                {
                    // Family-level entries were added first, so they win over type entries with
                    // the same name. For example, if types A and B both mark Width as changedValue
                    // and no family-level Width exists, only type A's entry is kept.
                    parametersChangedValue = parametersChangedValue.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.parametersChangedValue = parametersChangedValue;
                }
                catch
                {
                }
            }

            if (parametersForRename != null)
            {
                try
                {
                    parametersForRename = parametersForRename.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.parametersForRename = parametersForRename;
                }
                catch
                {
                }
            }

            if (parametersForModification != null)
            {
                try
                {
                    parametersForModification = parametersForModification.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.parametersForModification = parametersForModification;
                }
                catch
                {
                }
            }

            if (parametersForFormulaAdd != null)
            {
                try
                {
                    parametersForFormulaAdd = parametersForFormulaAdd.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.parametersForFormulaAdd = parametersForFormulaAdd;
                }
                catch
                {
                }
            }

            if (parametersForFormulaRemove != null)
            {
                try
                {
                    parametersForFormulaRemove = parametersForFormulaRemove.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.parametersForFormulaRemove = parametersForFormulaRemove;
                }
                catch
                {
                }
            }
            
            if (parametersForReplace != null)
            {
                try
                {
                    parametersForReplace = parametersForReplace.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.parametersForReplace = parametersForReplace;
                }
                catch
                {
                }
            }

            if (parametersForLock != null)
            {
                try
                {
                    parametersForLock = parametersForLock.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.parametersForLock = parametersForLock;
                }
                catch
                {
                }
            }

            if (parametersForLock != null)
            {
                try
                {
                    // Collapses the duplicate ReplaceWrongTypeAndData entries that the
                    // replaceParam and modified checks can both add.
                    parametersConvertToShared = parametersConvertToShared.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.parametersConvertToShared = parametersConvertToShared;
                }
                catch
                {
                }
            }

            if (parametersChangeTooltip != null)
            {
                try
                {
                    parametersChangeTooltip = parametersChangeTooltip.GroupBy(p => p.ParameterName).Select(g => g.First()).ToList();
                    familyParameterData.parametersChangeTooltip = parametersChangeTooltip;
                }
                catch
                {
                }
            }
        }
        catch 
        {
            // A failure outside the per-list blocks discards the whole result, so callers have to
            // handle a null return.
            familyParameterData = null;
        }

        return familyParameterData;
    }

    /// <summary>
    /// Returns true only when the model asks for a category change and the category was found and
    /// assigned. It returns false without any message when no change is requested.
    /// </summary>
    private static bool ChangeCategory(Document familyDocument, oFamily family, ref string errorMessage)
    {
        bool result = false;

        if (family != null &&
            family.FamilyStatus != null &&
            family.FamilyStatus.ChangeCategory)
        {
            try
            {
                // Looks up the target by the model's CategoryID in the family document. A null
                // result is reported using the model's Category text and the document's current
                // category name.
                Category categoryToChange = CollectorUtils.GetCategory(familyDocument, family.CategoryID);

                if (categoryToChange != null)
                {
                    // Assigning FamilyCategory edits the document, so the caller must already have
                    // a transaction open.
                    familyDocument.OwnerFamily.FamilyCategory = categoryToChange;
                    result = true;
                }
                else
                {
                    AddMessageToErrorMessagesAndLogFile(String.Format(Ac.Mui.Localization.GetString("messageFamilyCategoryChangeNotFound"), family.FamilyName, familyDocument.OwnerFamily.FamilyCategory.Name, family.Category), ref errorMessage);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported rather than rethrown, so a failed assignment also yields
                // false.
                AddMessageToErrorMessagesAndLogFile(String.Format(Ac.Mui.Localization.GetString("messageFamilyCategoryChangeError"), family.FamilyName, familyDocument.OwnerFamily.FamilyCategory.Name, family.Category, ex.Message), ref errorMessage);
            }
        }

        return result;
    }

    /// <summary>
    /// Only entries with status ReplaceWrongType are acted on; other entries are looked up and then
    /// left alone. replaced is set to true after each successful rename and is cleared only on a
    /// rename failure.
    /// </summary>
    private static void ReplaceParametersWithEquivalents(Document familyDocument, oFamily family, List<ParameterData> parametersForModification, ref bool replaced, ref string errorMessage)
    {
        if (familyDocument != null &&
            familyDocument.IsFamilyDocument &&
            family != null &&
            parametersForModification != null &&
            parametersForModification.Count > 0)
        {
            // All replacements share one sub-transaction, which needs a transaction already
            // started on familyDocument, so the replacements are committed or discarded together.
            SubTransaction subTransaction = new SubTransaction(familyDocument);

            try
            {
                subTransaction.Start();

                FamilyManager familyManager = familyDocument.FamilyManager;

                bool renameFailed = false;

                foreach (ParameterData parameterData in parametersForModification)
                {
                    try
                    {
                        // Tries the entry's current name first, then each recorded former name.
                        FamilyParameter familyParameter = GetParameter(familyManager, parameterData);

                        FamilyParameter newFamilyParameter = null;

                        if (familyParameter != null)
                        {
                            // ReplaceParameter turns the shared parameter into a family parameter,
                            // keeping its group and its instance or type setting. The temporary
                            // name is the old name with a new GUID appended, so it can't clash
                            // with any existing name. For example, Width becomes Width followed by
                            // 36 GUID characters, and the rename below sets it to
                            // ParameterData.ParameterName. That name can differ from the one found
                            // if the lookup matched a former name.
                            if (parameterData.parameterState.parameterStatus == ActionStatus.ReplaceWrongType &&
                                familyParameter.IsShared)
                            {
                                newFamilyParameter = familyManager.ReplaceParameter(familyParameter,
                                    familyParameter.Definition.Name + Guid.NewGuid().ToString(),
                                    ParameterUtilsAc.GetParameterGroupForgeId(familyParameter.Definition),
                                    familyParameter.IsInstance);
                            }
                            else if (parameterData.parameterState.parameterStatus == ActionStatus.ReplaceWrongType &&
                                     !familyParameter.IsShared)
                            {
                                // A non-shared parameter can't be replaced this way, so it is
                                // reported and skipped without touching replaced or renameFailed.
                                AddMessageToErrorMessagesAndLogFile(String.Format(Ac.Mui.Localization.GetString("messageParameterCouldNotBeReplacedWithFamilyParameter"), family.FamilyName, parameterData.ParameterName), ref errorMessage);
                                continue;
                            }
                        }

                        // newFamilyParameter stays null when the lookup found nothing or the
                        // status isn't ReplaceWrongType. In that case the entry is passed over
                        // without a message.
                        if (newFamilyParameter != null)
                        {
                            try
                            {
                                if (parameterData.parameterState.parameterStatus == ActionStatus.ReplaceWrongType)
                                {
                                    familyManager.RenameParameter(newFamilyParameter, parameterData.ParameterName);
                                }

                                replaced = true;
                            }
                            catch (Exception ex)
                            {
                                // Clearing replaced here doesn't settle the outcome, because a
                                // later success sets it back to true. renameFailed keeps the
                                // failure for the check after the loop.
                                replaced = false;
                                renameFailed = true;
                                AddMessageToErrorMessagesAndLogFile(String.Format(Ac.Mui.Localization.GetString("messageParameterModificationError"), family.FamilyName, parameterData.ParameterName, ex.Message), ref errorMessage);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures from the lookup or from ReplaceParameter are reported but don't
                        // set renameFailed, so on their own they don't force a rollback of the
                        // other replacements.
                        AddMessageToErrorMessagesAndLogFile(String.Format(Ac.Mui.Localization.GetString("messageParameterModificationError"), family.FamilyName, parameterData.ParameterName, ex.Message), ref errorMessage);
                    }
                }

                // replaced is false if any rename failed. A failed rename, even among successes,
                // rolls back every replacement in this sub-transaction. A caller passing true
                // commits even when nothing was replaced.
                if (renameFailed)
                    replaced = false;

                if (replaced)
                    subTransaction.Commit();
                else
                    subTransaction.RollBack();
            }
            catch
            {
                // Reached when Start, Commit or RollBack throws. Rolling back only while the
                // status is Started avoids acting on a sub-transaction that never started or has
                // already finished.
                if (subTransaction != null &&
                    subTransaction.GetStatus() == TransactionStatus.Started)
                {
                    subTransaction.RollBack();
                }
            }

            // Dispose runs on every path that gets this far, because the catch above swallows all
            // exceptions.
            if (subTransaction != null)
                subTransaction.Dispose();
        }
    }

    /// <summary>
    /// Returns the family parameter for p by its current ParameterName, or else by the first entry
    /// of oldParameterName that matches, in list order, or null if none match. For example, with
    /// ParameterName Depth, oldParameterName [Len, D] and a family that still has D: Depth and Len
    /// return null, and D is returned. With a null parameterState, only the current name is tried.
    /// </summary>
    private static FamilyParameter GetParameter(FamilyManager familyManager, ParameterData p)
    {
        FamilyParameter result = ParameterUtilsAc.GetParameter(familyManager, p.ParameterName, true);

        if (result == null &&
            p.parameterState != null &&
            p.parameterState.oldParameterName != null &&
            p.parameterState.oldParameterName.Count > 0)
        {
            foreach (string oldParameterName in p.parameterState.oldParameterName)
            {
                result = ParameterUtilsAc.GetParameter(familyManager, oldParameterName, true);

                if (result != null)
                    break;
            }
        }

        return result;
    }
}
