/*
 * Applies edits recorded in an XML family index to Revit family files, one entry at a time. Each
 * entry is deleted, renamed, or opened, changed inside one transaction, saved with a new thumbnail
 * and type catalog, and closed. OpenAndModifyFamilies walks the requested list in families and
 * keeps the originalFamilies index in step with each file change. The index is written back to
 * originalFilePath only if something was deleted, renamed or saved. CheckForRenameDeleteAddition
 * and CheckIfCategoryIsValidForTypeCatalogExport decide whether type edits and catalog
 * regeneration run, and AddSubCategories works inside the open document's transaction. A dialog
 * handler stays attached to uiApp from before the loop until after it, and progress and error text
 * build up across entries and are reported at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Ac.Mui;
using EvriTra.ElementUtils;
using EvriTra.Revit.Extentions;
using EvriTra.Revit.SmartBrowser.CgTraderWeb;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.XMLDataClases;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Utilities.WebUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI;
using EvriTra.ProgressBar;
using EvriTra.Common.UI;
using EvriTra.Utilities.Extensions;
using EvriTra.ElementUtils.TypeCatalogUtilities;
using EvriTra.Revit.SmartBrowser.Common;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils;

public partial class FamilyUtility
{
    /// <summary>
    /// Open , modify and close families
    /// </summary>
    /// <param name="families"></param>
    /// <param name="originalFamilies">List of original family objects</param>
    /// <param name="uiApp"></param>
    /// <param name="fileToOpen"></param>
    /// <param name="originalFilePath">Filepath of XML</param>
    public static void OpenAndModifyFamilies(Families families, Families originalFamilies, UIApplication uiApp, string fileToOpen, string originalFilePath)
    {
        // Does nothing when either argument is null. families holds the requested edits, while
        // originalFamilies is the index that is changed in memory and written back to disk.
        if (families != null && uiApp != null)
        {
            // originalFilePath may be a local file or a URL. If neither check passes, no family is
            // touched and only the local-file warning at the end of the method can appear.
            if (InputOutputUtilities.FileExists(originalFilePath) || URLUtils.IsValidURL(originalFilePath))
            {
                try
                {
                    // Reading the journal filename can throw. The failure is swallowed so the
                    // batch still runs without a journal path.
                    DialogWindowsManager.JournalFile = uiApp.Application.RecordingJournalFilename;
                }
                catch { }

                // Read once for the whole batch. Only UpdateThumbnail is used below, to decide
                // whether existing thumbnails are replaced when a family is saved.
                var browserOptionsFormSettings = BrowserOptionsFormSettings.Open();
                // Routes dialogs that Revit raises while opening and saving files to
                // DialogWindowsManager. It is unsubscribed after the loop, so the handler stays
                // attached for every file.
                uiApp.DialogBoxShowing += DialogWindowsManager.Application_DialogBoxShowing;
                // One instance is reused for every saved family, so thumbnail-creation state is
                // shared between files. It is released by DisposeThumCreator after the index is
                // written.
                FamilyUtility familyMethodForSavingThumbnail = new FamilyUtility(uiApp);
                bool needSaving = false;

                Progress.Show(Localization.GetString("messageBoxCaptionResavingFiles"), true, new RevitOwnerWindowHandler(), false);
                // The range is the full request count, but ProgressNext only advances for entries
                // whose resolved path is non-empty. The bar can therefore stop short of the end.
                Progress.ProgressInit(families.Family.Count);
                Progress.ShowCancelButton();
                // errorMessage collects failures that lead to showing the log. errorMessage2
                // collects not-found messages and is added to errorMessage only when some, but not
                // all, files were missing.
                string errorMessage = string.Empty;
                string errorMessage2 = string.Empty;
                // Counts missing files. It is compared with the total at the end to choose between
                // the per-file list and a single all-missing message.
                int XmlItNotFoundFile = 0;
                // Counts entries that were deleted, renamed, reordered or saved with changes. The
                // final message shows it as fixedFiles/total.
                int fixedFiles = 0;

                for (int familyIterate = 0; familyIterate < families.Family.Count; familyIterate++)
                {
                    var family = families.Family[familyIterate];

                    if (family != null)
                    {
                        // Cancel is checked only at the start of each entry, so a family already
                        // being edited is finished or failed before the loop stops.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            break;

                        LibraryStorageType storageType = default;
                        string familyFullFilePath = string.Empty;
                        // Resolves family.Path into a full file path and a storage type. An empty
                        // result skips the entry without advancing the progress bar.
                        GetFileParams(family.Path, ref familyFullFilePath, ref storageType);
                        // Runs for every non-null entry before the path and existence checks
                        // below, so it also runs for entries that are later skipped.
                        InsertCreatedDate(family, originalFamilies);

                        if (!String.IsNullOrEmpty(familyFullFilePath))
                        {
                            if (Progress.IsShown)
                            {
                                // For example, the third of ten entries shows "3/10 " followed by
                                // the entry's path.
                                Progress.SetComment((familyIterate + 1).ToString() + "/" + families.Family.Count.ToString() + " " + family.Path);
                                Progress.ProgressNext();
                            }

                            // An entry with no status whose file is missing is counted as not
                            // found and skipped. Local files are checked on disk and cloud files
                            // by URL. Entries with a status go on, so a delete or rename can still
                            // be handled.
                            if (family.FamilyStatus == null && ((storageType == LibraryStorageType.LocalShared && !InputOutputUtilities.FileExists(family.Path)) || (storageType == LibraryStorageType.CloudShared && !URLUtils.FileExists(family.Path))))
                            {
                                XmlItNotFoundFile++;
                                string message = String.Format(Localization.GetString("messageNotFoundFile"), family.Path);
                                errorMessage2 += message;
                                LoggingUtilities.WriteToLogFile(message);
                                continue;
                            }

                            // Declared outside the try so the catch can roll back the transaction
                            // and close the document without saving.
                            Document document = null;
                            // Marks that this entry counts toward fixedFiles. It is set by a
                            // successful index update after a rename, by ReorderParameters, or
                            // after a save.
                            bool revise = false;
                            Transaction trans = null;
                            try
                            {
                                //----Delete all family .rfa file
                                if (family.FamilyStatus != null && family.FamilyStatus.action == ActionStatus.Delete)
                                {
                                    // Deleting a file that no longer exists does nothing, and the
                                    // entry still reaches the continue below.
                                    if ((storageType == LibraryStorageType.LocalShared && InputOutputUtilities.FileExists(family.Path)) || (storageType == LibraryStorageType.CloudShared && URLUtils.FileExists(family.Path)))
                                    {
                                        // Cloud files skip the read-only check. A local file must
                                        // have its read-only flag cleared first, or an error is
                                        // recorded and nothing is deleted.
                                        if (storageType == LibraryStorageType.CloudShared || InputOutputUtilities.RemoveReadOnlyAtribute(family.Path))
                                        {
                                            if (storageType == LibraryStorageType.LocalShared)
                                                DeleteFamily(family, ref errorMessage);
                                            else if (storageType == LibraryStorageType.CloudShared)
                                                DeleteCloudFamily(family, ref errorMessage);

                                            // Removes every index entry with this path, so the
                                            // deleted file is absent once the index is saved.
                                            // needSaving forces that write.
                                            originalFamilies.Family.RemoveAll(a => a.Path == family.Path);
                                            needSaving = true;

                                            fixedFiles += 1;
                                        }
                                        else
                                        {
                                            AddMessageToErrorMessagesAndLogFile(string.Format(Localization.GetString("messageFileIsReadOnly"), family.FamilyName, family.Path, CurrentComponent.Component.DisplayName), ref errorMessage);
                                        }
                                    }
                                    // Delete entries never reach the load-and-edit step, whether
                                    // the delete succeeded or not.
                                    continue;
                                }
                                //----Rename all family
                                else if (family.FamilyStatus != null && family.FamilyStatus.action == ActionStatus.Rename)
                                {
                                    // A rename is attempted only when the file exists at the
                                    // resolved path and its name without extension differs from
                                    // the requested FamilyName. For example, Door.rfa with
                                    // FamilyName "Door" is left as it is.
                                    if (InputOutputUtilities.FileExists(familyFullFilePath))
                                    {
                                        var originalName = Path.GetFileNameWithoutExtension(familyFullFilePath);
                                        if (originalName != family.FamilyName)
                                        {
                                            var sourceFileName = familyFullFilePath;
                                            var oFamily = family;
                                            if (InputOutputUtilities.RemoveReadOnlyAtribute(familyFullFilePath))
                                            {
                                                // RenameFamily takes the entry by ref and may return
                                                // it with new paths. The list slot, the loop
                                                // variable and the resolved path are all refreshed,
                                                // so the load step below opens the renamed file.
                                                if (RenameFamily(ref oFamily, ref errorMessage))
                                                {
                                                    families.Family[familyIterate] = oFamily;
                                                    family = oFamily;
                                                    GetFileParams(oFamily.Path, ref familyFullFilePath, ref storageType);

                                                    // The index entry is found by the old path saved in
                                                    // sourceFileName, because oFamily.Path now holds the
                                                    // new one. Only the first match is updated.
                                                    var fam = originalFamilies.Family.Where(f => f.Path.Equals(sourceFileName));
                                                    if (fam != null && fam.Count() > 0)
                                                    {
                                                        try
                                                        {
                                                            var firstFamily = fam.First();
                                                            firstFamily.Path = oFamily.Path;
                                                            firstFamily.PNGPath = oFamily.PNGPath;
                                                            firstFamily.DWFXPath = oFamily.DWFXPath;
                                                            firstFamily.FamilyName = oFamily.FamilyName;
                                                            // The modified date is read from the renamed file on
                                                            // disk, not copied from the request.
                                                            firstFamily.DateModified = InputOutputUtilities.GetLastWriteTime(oFamily.Path).ToString();
                                                            revise = true;
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            AddMessageToErrorMessagesAndLogFile(string.Format(Localization.GetString("messageFamilyRenameError"), oFamily.FamilyName, oFamily.Path, ex.Message), ref errorMessage);
                                                        }
                                                    }
                                                    // Set after any successful rename, even when no
                                                    // index entry matched the old path.
                                                    needSaving = true;
                                                }
                                            }
                                            else
                                            {
                                                AddMessageToErrorMessagesAndLogFile(string.Format(Localization.GetString("messageFileIsReadOnly"), oFamily.FamilyName, oFamily.Path, CurrentComponent.Component.DisplayName), ref errorMessage);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // When the file is not at the resolved path, no file is
                                        // touched. Only the entry's paths are reformatted and
                                        // stored back in the list.
                                        var oFamily = family;
                                        FormatPaths(ref oFamily);
                                        families.Family[familyIterate] = oFamily;
                                    }
                                }

                                //---Load and edit families
                                if (InputOutputUtilities.FileExists(familyFullFilePath))
                                {
                                    if (family.FamilyStatus == null || (family.FamilyStatus != null && family.FamilyStatus.action != ActionStatus.Delete))
                                    {
                                        // Builds the per-family lists of parameter changes. Each
                                        // step inside the transaction below reads one of these
                                        // lists.
                                        FamilyParameterData FamilyParameterData = CollectFamilyParameterData(family);

                                        bool checkForRenameDelete = CheckForRenameDeleteAddition(family);

                                        // The file is not opened if parameter data is null or
                                        // nothing is pending: no type edit, no alphabetical
                                        // reorder, every list empty, no category change and no
                                        // subcategories. Because of short-circuiting, the
                                        // read-only flag is cleared only when changes exist, and
                                        // failing to clear it also skips the entry. A rename done
                                        // above still counts through revise, since this continue
                                        // bypasses the counter at the end of the loop.
                                        if (FamilyParameterData == null || ((checkForRenameDelete != true) && family.ParametersOrderedStatus != ParametersOrderedStatusEnum.AlphabeticalParameters && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.sharedParametersForCreation) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.familyParametersForCreation) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForRemove) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersChangedValue) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForRename) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForModification) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForFormulaAdd) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForFormulaRemove) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersConvertToShared) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForReplace) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForLock) && CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersChangeTooltip) && (family.FamilyStatus == null || (family.FamilyStatus != null && !family.FamilyStatus.ChangeCategory)) && (family.SubCategoriesForCreation == null || CollectionUtils.IsNullOrEmptyIList(family.SubCategoriesForCreation.Subcategories))) || !InputOutputUtilities.RemoveReadOnlyAtribute(familyFullFilePath))
                                        {
                                            if (revise)
                                                fixedFiles += 1;
                                            continue;
                                        }

                                        try
                                        {
                                            // Logging failures are ignored so they cannot stop the
                                            // file from being opened.
                                            LoggingUtilities.WriteToLogFileMessage(Localization.GetString("messageOpeningFile"), familyFullFilePath);
                                        }
                                        catch { }

                                        TypeCatalogInfo tci = null;
                                        // A .txt file with the same base name marks a family that
                                        // has a type catalog, and such families are opened through
                                        // GetFamilyDocumentForFamilyWithTXT. For categories
                                        // accepted by CheckIfCategoryIsValidForTypeCatalogExport,
                                        // the catalog's parameter and type names are read so the
                                        // catalog can be rebuilt after saving.
                                        if (!InputOutputUtilities.FileExists(Path.ChangeExtension(familyFullFilePath, ".txt")))
                                        {
                                            document = uiApp.Application.OpenDocumentFile(familyFullFilePath);
                                        }
                                        else
                                        {
                                            FamilyUtility familyUtility = new FamilyUtility() { UIApp = uiApp };
                                            document = familyUtility.GetFamilyDocumentForFamilyWithTXT(familyFullFilePath);
                                            if (document != null && CheckIfCategoryIsValidForTypeCatalogExport(document.OwnerFamily.FamilyCategoryId))
                                            {
                                                tci = TypeCatalogInfo.ExtractParameterNamesAndTypeNamesFromTypeCatalogFile(Path.ChangeExtension(familyFullFilePath, ".txt"));
                                            }
                                        }

                                        // A document that failed to open is reported with the
                                        // read-only message.
                                        if (document != null)
                                        {
                                            // All edits for one family run in a single transaction
                                            // named after the component. Steps such as
                                            // AddSubCategories open their own sub-transactions
                                            // inside it.
                                            trans = new Transaction(document);
                                            trans.Start(CurrentComponent.Component.DisplayName);

                                            // Each step sets its own flag by ref and adds failures
                                            // to errorMessage. The order is fixed: category,
                                            // subcategories, types, deletion, tooltips, creation,
                                            // conversion to shared, renames, replacements, values,
                                            // formula removal and addition, type and group
                                            // settings, formulas, locks, reorder.
                                            bool categoryChanged = ChangeCategory(document, family, ref errorMessage);

                                            bool subCategoriesAdded = false;
                                            if (family.SubCategoriesForCreation != null && !CollectionUtils.IsNullOrEmptyIList(family.SubCategoriesForCreation.Subcategories))
                                            {
                                                subCategoriesAdded = AddSubCategories(document, family.SubCategoriesForCreation, ref errorMessage);
                                            }

                                            //---Add new type, rename Type, delete Type
                                            bool typeRemovedOrRenamedOrAdded = false;
                                            // Types are added, renamed or deleted only when at
                                            // least one type carries one of those actions.
                                            if (checkForRenameDelete)
                                            {
                                                RenameDeleteAddType(document, family, ref typeRemovedOrRenamedOrAdded, ref errorMessage);
                                            }

                                            bool parametersDeleted = false;
                                            //---Delete parameters from family
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForRemove))
                                            {
                                                // Deletion runs before any parameter creation,
                                                // rename or value assignment below.
                                                DeleteParametersFromFamily(document, family, FamilyParameterData.parametersForRemove, ref parametersDeleted, ref errorMessage);
                                            }


                                            bool parametersTooltipChanged = false;
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersChangeTooltip))
                                            {
                                                ChangeParametersTooltip(document, family, FamilyParameterData.parametersChangeTooltip, ref parametersTooltipChanged, ref errorMessage);
                                            }

                                            bool sharedParameterCreated = false;

                                            //---Add Shared Parameters in Family file
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.sharedParametersForCreation))
                                            {
                                                CreateSharedParametersForFamilyDocument(document, family, FamilyParameterData.sharedParametersForCreation, ref sharedParameterCreated, ref errorMessage);
                                            }
                                            bool familyParameterCreated = false;
                                            //---Add Family Parameters
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.familyParametersForCreation))
                                            {
                                                CreateFamilyParametersForFamilyDocument(document, family, FamilyParameterData.familyParametersForCreation, ref familyParameterCreated, ref errorMessage);
                                            }

                                            bool convertedToShared = false;
                                            //---Convert parameter To Shared
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersConvertToShared))
                                            {
                                                ConvertToSharedParametersForFamilyDocument(document, family, FamilyParameterData.parametersConvertToShared, ref convertedToShared, ref errorMessage);
                                            }
                                            bool parametersRenamed = false;
                                            //---Rename Family Parameters
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForRename))
                                            {
                                                RenameParameters(document, family, FamilyParameterData.parametersForRename, ref parametersRenamed, ref errorMessage);
                                            }

                                            bool valuesAssignedForReplacingParameter = false;
                                            //---Replace Family Parameters with equivalent
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForReplace))
                                            {
                                                ReplaceParametersWithEquivalents(document, family, FamilyParameterData.parametersForReplace, ref valuesAssignedForReplacingParameter, ref errorMessage); ;
                                            }

                                            //---Assign new values for parameters
                                            bool valuesAssigned = false;
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersChangedValue))
                                            {
                                                // Material values are split off. Entries with a null
                                                // Material are dropped, the rest go to
                                                // AssignNewMaterialValuesForParameters, and the
                                                // remaining values go to
                                                // AssignNewValuesForParameters. Both write the same
                                                // valuesAssigned flag. For example, three changes
                                                // with two materials, one of them null, give one
                                                // material assignment and one ordinary assignment.
                                                var parametersChangedValueMaterial = FamilyParameterData.parametersChangedValue.FindAll(x => x.BuiltInParameterType == SpecTypeId.Reference.Material);

                                                if (!CollectionUtils.IsNullOrEmptyIList(parametersChangedValueMaterial))
                                                {
                                                    // Removes the material entries from
                                                    // FamilyParameterData's own list, so the ordinary
                                                    // assignment below never sees them.
                                                    FamilyParameterData.parametersChangedValue.RemoveAll(x => x.BuiltInParameterType == SpecTypeId.Reference.Material);
                                                    parametersChangedValueMaterial.RemoveAll(x => x.Material == null);
                                                    if (!CollectionUtils.IsNullOrEmptyIList(parametersChangedValueMaterial))
                                                    {
                                                        AssignNewMaterialValuesForParameters(document, family, parametersChangedValueMaterial, ref valuesAssigned, ref errorMessage);
                                                    }

                                                }
                                                if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersChangedValue))
                                                {

                                                    AssignNewValuesForParameters(document, family, FamilyParameterData.parametersChangedValue, ref valuesAssigned, ref errorMessage);
                                                }
                                            }
                                            bool formulasRemoved = false;

                                            //---Remove formulas for parameters
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForFormulaRemove))
                                            {
                                                // Formula removal and addition reuse the
                                                // value-assignment routine with their own lists, and
                                                // removal always runs first.
                                                AssignNewValuesForParameters(document, family, FamilyParameterData.parametersForFormulaRemove, ref formulasRemoved, ref errorMessage);
                                            }
                                            bool formulasAdded = false;
                                            //---Add formulas for parameters
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForFormulaAdd))
                                            {
                                                AssignNewValuesForParameters(document, family, FamilyParameterData.parametersForFormulaAdd, ref formulasAdded, ref errorMessage);
                                            }

                                            bool parametersSettingChanged = false;
                                            //---Function for changing Type and Group parameters settings
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForModification))
                                            {
                                                // Type and group settings change after values and
                                                // formulas, so the values above are written under
                                                // the earlier settings.
                                                ChangeTypeAndGroupForParameter(document, family, FamilyParameterData.parametersForModification, ref parametersSettingChanged, ref errorMessage);
                                            }

                                            bool formulaAssigned = false;
                                            //---Add formula for Family Parameters
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.sharedParametersForCreation))
                                            {
                                                // Formulas go only to the newly created shared
                                                // parameters. It runs after creation and value
                                                // assignment and receives the family name rather
                                                // than the entry.
                                                AssignFormulaForFamilyParameter(document, family.FamilyName, FamilyParameterData.sharedParametersForCreation, ref formulaAssigned, ref errorMessage);
                                            }

                                            bool lockAssigned = false;
                                            //---Lock parameters
                                            if (!CollectionUtils.IsNullOrEmptyIList(FamilyParameterData.parametersForLock))
                                            {
                                                LockParameters(document, family, FamilyParameterData.parametersForLock, ref lockAssigned, ref errorMessage);
                                            }

                                            //---Reorder parameters
                                            bool parameterReordered = false;
                                            // An alphabetical reorder always counts as a change,
                                            // so the file is saved even if ReorderParameters
                                            // returns false. Its result overwrites revise.
                                            if (family.ParametersOrderedStatus == ParametersOrderedStatusEnum.AlphabeticalParameters)
                                            {
                                                parameterReordered = true;
                                                revise = ReorderParameters(document, family);
                                            }

                                            // The file is saved only if at least one step reported
                                            // a change. Otherwise the transaction is rolled back
                                            // and the document is closed unsaved.
                                            if (typeRemovedOrRenamedOrAdded || familyParameterCreated || sharedParameterCreated || parametersDeleted || valuesAssigned || parametersRenamed || parametersSettingChanged || formulasAdded || formulasRemoved || valuesAssignedForReplacingParameter || lockAssigned || categoryChanged || formulaAssigned || subCategoriesAdded || parameterReordered || convertedToShared || parametersTooltipChanged)
                                            {

                                                // Committed before AnalizeFamily and the catalog
                                                // step, so both see the edited family.
                                                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                                                    trans.Commit();

                                                bool revised = false;
                                                // Builds the new index entry from the open document.
                                                // The named arguments ask for PNG and thumbnail
                                                // output at the entry's paths, and existing images
                                                // are replaced only when UpdateThumbnail is set.
                                                oFamily fams = familyMethodForSavingThumbnail.AnalizeFamily(familyFullFilePath, ref revised, setFamilyName: false, doc: document, savePNG: true, pngPath: family.PNGPath, dwfxPath: family.DWFXPath, replaceExisting: browserOptionsFormSettings.UpdateThumbnail, saveThumbnail: true, reCreateThumbnail: false);
                                                bool txtExported = false;
                                                // The same Transaction object is started again for
                                                // the catalog. It commits only if generation, type
                                                // reduction and export all succeed, and rolls back
                                                // otherwise.
                                                if (tci != null)
                                                {
                                                    //RE-CREATE TYPE CATALOG
                                                    trans.Start(CurrentComponent.Component.DisplayName);
                                                    var genTci = TypeCatalogInfo.GenerateTypeCatalog(document, tci);
                                                    if (genTci != null && genTci.AddTypeCatalogTypeAndRemoveAllOtherTypes() && genTci.Export())
                                                    {
                                                        txtExported = true;
                                                        trans.Commit();
                                                    }
                                                    else
                                                    {
                                                        trans.RollBack();
                                                    }
                                                }
                                                // Saves compacted, with the preview image set by
                                                // FamilyVersionUpgrade, and then closes without
                                                // saving again.
                                                using (SaveOptions saveOptions = FamilyVersionUpgrade.SetPreviewImageForSaveOptions(document))
                                                {
                                                    saveOptions.Compact = true;
                                                    document.Save(saveOptions);
                                                }

                                                document.Close(false);

                                                //---REMOVE OLD TYPE CATALOG AFTER CLOSING
                                                if ((tci == null) || (tci != null && !txtExported))
                                                {
                                                    //Copy old catalog file to forgotten catalog file
                                                    if (InputOutputUtilities.FileExists(Path.ChangeExtension(familyFullFilePath, ".txt")))
                                                    {
                                                        InputOutputUtilities.MoveFile(Path.ChangeExtension(familyFullFilePath, ".txt"), Path.ChangeExtension(familyFullFilePath, "." + Functions.GetTimestampWithHoursAndMinutes(DateTime.Now, true) + ".txt"));
                                                    }
                                                }

                                                // The PNG and DWFX paths come from the request
                                                // entry, replacing whatever AnalizeFamily set.
                                                fams.PNGPath = family.PNGPath;
                                                fams.DWFXPath = family.DWFXPath;

                                                // Folder placement is copied from the old index
                                                // entry, which is then removed. The new entry is
                                                // appended, so the family moves to the end of the
                                                // index list.
                                                var revisedFamily = originalFamilies.Family.Where(f => f.Path.Equals(family.Path));
                                                if (revisedFamily != null && revisedFamily.Count() > 0)
                                                {
                                                    try
                                                    {
                                                        fams.RootFolder = revisedFamily.First().RootFolder;
                                                        fams.ParentFolderName = revisedFamily.First().ParentFolderName;
                                                        fams.FolderName = revisedFamily.First().FolderName;
                                                        originalFamilies.Family.RemoveAll(x => x.Path == family.Path);
                                                    }
                                                    catch { }
                                                }
                                                fams.DateModified = InputOutputUtilities.GetLastWriteTime(familyFullFilePath).ToString();
                                                // Keeps the known created date; if it is null, the
                                                // file's modified date is used.
                                                fams.DateCreated = family.DateCreated ?? fams.DateModified;
                                                fams.XMLVersion = SBGlobalConstants.XML_Version;
                                                fams.Version = uiApp.Application.VersionNumber;
                                                originalFamilies.Family.Add(fams);


                                                // A RolledBack status can come only from a failed
                                                // catalog step. In that case revise keeps the value
                                                // it had.
                                                if (trans != null && trans.GetStatus() != TransactionStatus.RolledBack)
                                                    revise = true;

                                                needSaving = true;
                                            }
                                            else
                                            {
                                                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                                                    trans.RollBack();

                                                document.Close(false);
                                            }
                                        }
                                        else
                                        {
                                            AddMessageToErrorMessagesAndLogFile(string.Format(Localization.GetString("messageFileIsReadOnly"), family.FamilyName, family.Path, CurrentComponent.Component.DisplayName), ref errorMessage);
                                        }
                                    }
                                }
                                else if (family.FamilyStatus == null || (family.FamilyStatus != null && family.FamilyStatus.action != ActionStatus.Delete && family.FamilyStatus.action != ActionStatus.Rename))
                                {
                                    // A missing file with no status, or with a status other than
                                    // delete or rename, counts as not found.
                                    XmlItNotFoundFile++;
                                    string message = String.Format(Localization.GetString("messageNotFoundFile"), familyFullFilePath);
                                    errorMessage2 += message;
                                    LoggingUtilities.WriteToLogFile(message);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception rolls back the open transaction, closes the
                                // document without saving and logs the error. The loop then goes
                                // on to the next entry.
                                if (trans != null && trans.GetStatus() == TransactionStatus.Started)
                                    trans.RollBack();
                                if (document != null)
                                {
                                    try
                                    {
                                        document.Close(false); //Do not save !!!
                                    }
                                    catch { }
                                }
                                LoggingUtilities.WriteToLogFile(ex.Message, family.Path, families.Family.Count);
                            }
                            // Entries that reached a continue inside the try skip this disposal
                            // and the revise check.
                            trans?.Dispose();
                            if (revise)
                            {
                                fixedFiles += 1;
                            }
                        }
                    }
                }
                // Detached once after the loop, whether it finished or was cancelled.
                uiApp.DialogBoxShowing -= DialogWindowsManager.Application_DialogBoxShowing;

                // The index is written back only when a file was deleted, renamed or saved. A
                // failure while writing skips the summary message and is added to the error log.
                if (needSaving)
                {
                    try
                    {
                        originalFamilies.XmlInformation.DateModified = Functions.GetTimestampWithHoursAndMinutes(DateTime.Now, false);
                        ApplicationData.SerializeXmlWithPath(originalFamilies, originalFilePath);

                        if (Progress.IsShown)
                        {
                            Progress.Hide(true);
                        }

                        // For example, 7 changed files out of 10 requested are shown as "7/10".
                        MessageBox.Show(string.Format(Localization.GetString("messageElementsModifiedSuccessfully"), fixedFiles.ToString() + "/" + families.Family.Count.ToString()), CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        AddMessageToErrorMessagesAndLogFile(ex.Message, ref errorMessage);
                    }
                }
                else
                {
                    if (Progress.IsShown)
                    {
                        Progress.Hide(true);
                    }

                    MessageBox.Show(string.Format(Localization.GetString("messageElementsModifiedSuccessfully"), fixedFiles.ToString() + "/" + families.Family.Count.ToString()), CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                #region Dispose
                // Releases the thumbnail state shared by every save in the loop.
                if (familyMethodForSavingThumbnail != null)
                {
                    familyMethodForSavingThumbnail.DisposeThumCreator();
                }
                // Hides the progress window on the write-failure path, which skipped the earlier
                // Hide.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
                #endregion

                // For example, 2 missing out of 10 appends the per-file list, 10 out of 10 appends
                // one combined message, and 0 appends nothing.
                if (XmlItNotFoundFile > 0 && XmlItNotFoundFile < families.Family.Count)
                {
                    errorMessage += "\r\n" + errorMessage2;
                }
                else if (XmlItNotFoundFile == families.Family.Count)
                {
                    var message = Localization.GetString("messageXmlFamiliesWereNotFound");
                    errorMessage += "\r\n" + message;
                    LoggingUtilities.WriteToLogFile(message);
                }

                // The log window opens only if error text was collected. Not-found text counts
                // only through the appends above.
                if (!String.IsNullOrEmpty(errorMessage))
                {
                    LoggingUtilities.ShowCreatedLog("");
                }
                return;
            }
            // Reached only when the check at the top failed. The warning appears whenever the path
            // is not a local file, including when it was a URL.
            if (!InputOutputUtilities.FileExists(originalFilePath))
            {
                MessageBox.Show(string.Format(Localization.GetString("messageOriginalFileNotFound"), originalFilePath), CurrentComponent.Component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
    /// <summary>
    /// Creates the requested subcategories in a sub-transaction of the family document's open
    /// transaction. It returns true only when CreateSubCategories succeeds, committing the
    /// sub-transaction and reporting any per-item errors it collected.
    /// </summary>
    private static bool AddSubCategories(Document familyDocument, SubcategoryCollection subCategoriesForCreation, ref string errorMessage)
    {
        // Created outside the try so the finally block can roll it back after a failure or
        // exception.
        SubTransaction transaction = new SubTransaction(familyDocument);
        try
        {
            transaction.Start();
            LoggingUtilities.WriteToLogFile(Localization.GetString("messageAddingSubcategories"));
            List<Exception> exceptions = new List<Exception>();
            // exceptions collects errors that did not stop creation as a whole. The two true
            // arguments are passed as given.
            if (CreateSubCategories(familyDocument, subCategoriesForCreation.Subcategories, ref exceptions, true, true))
            {
                transaction.Commit();
                // Partial failures still commit. Each one is written to the log and added to
                // errorMessage with its message and full exception text.
                if (!CollectionUtils.IsNullOrEmptyIList(exceptions))
                {
                    try
                    {
                        exceptions.ForEach(ex =>
                        {
                            LoggingUtilities.WriteToLogFile(ex.Message + "\\n" + ex.ToString());
                        });

                        string errorMessages = "";
                        exceptions.ForEach(ex =>
                        {
                            errorMessages += "\r\n" + ex.Message + "\\n" + ex.ToString();
                        });
                        errorMessage += errorMessages;
                    }
                    catch { }
                }
                LoggingUtilities.WriteToLogFile(Localization.GetString("messageSubcategoriesCreated"));
                return true;
            }
        }
        catch (Exception ex)
        {
            LoggingUtilities.WriteToLogFile(ex.Message + "\\n" + ex.ToString());
        }
        finally
        {
            // Runs on every exit, including the success return, but rolls back only a
            // sub-transaction that was not committed, which happens after a false result or an
            // exception.
            if (transaction != null && transaction.GetStatus() == TransactionStatus.Started)
                transaction.RollBack();
        }
        // Reached only when creation returned false or threw. The success return leaves the method
        // before this line.
        transaction?.Dispose();
        return false;
    }

    /// <summary>
    /// Returns false for six fixed category ids and true for any other. The caller reads and
    /// rebuilds a family's type catalog only when this returns true.
    /// </summary>
    public static bool CheckIfCategoryIsValidForTypeCatalogExport(ElementId familyCategoryId)
    {
        // IntOrLong compares the id as a number.
        if (familyCategoryId.IntOrLong() == -2001120)
            return false;
        if (familyCategoryId.IntOrLong() == -2008087)
            return false;
        if (familyCategoryId.IntOrLong() == -2008088)
            return false;
        if (familyCategoryId.IntOrLong() == -2009519)
            return false;
        if (familyCategoryId.IntOrLong() == -2001121)
            return false;
        if (familyCategoryId.IntOrLong() == -2005008)
            return false;

        return true;
    }

    /// <summary>
    /// Returns true when any type in the entry has an add, rename or delete action. A null entry, a
    /// null or empty type list, or types with no status give false. Every type is visited, even
    /// after a match.
    /// </summary>
    private static bool CheckForRenameDeleteAddition(oFamily family)
    {
        bool checkForRenameDelete = false;
        if (family != null)
        {
            if (family.Types != null && family.Types.Count > 0)
            {
                foreach (var type in family.Types)
                {
                    if (type.TypeStatus != null)
                    {
                        if (type.TypeStatus.action == ActionStatus.AddType || type.TypeStatus.action == ActionStatus.RenameType || type.TypeStatus.action == ActionStatus.DeleteType)
                        {
                            checkForRenameDelete = true;
                        }
                    }
                }
            }
        }
        return checkForRenameDelete;
    }
}
