/*
 * Writes parameter changes held in oFamily and ParameterData objects into an open Revit family
 * document: material values, ordinary values, new family parameters, new shared parameters, and
 * conversions of existing parameters to shared ones. The four methods other than the material one
 * and GetElementsInstances each work inside their own SubTransaction, which is committed on
 * success and rolled back if an exception escapes. The two creation methods commit twice, so
 * parameters that were added are kept before per-type values are written. Per-type values are
 * written by making each FamilyType current whose name matches an oType, with a blank type name
 * matched against the family name. Results flow back through the ref flags and through the ref
 * errorMessage, which AddMessageToErrorMessagesAndLogFile appends to, so that most failures are
 * recorded per entry while the remaining entries still run.
 */
using Autodesk.Revit.DB;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.CollectionExtensions;
using EvriTra.Repository;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.ElementUtils;
using EvriTra.ElementUtils.CopyUtils;
using EvriTra.ElementUtils.TypeCatalogUtilities;
using EvriTra.Revit.SmartBrowser.Common;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using EvriTra.Revit.SmartBrowser.XMLDataClases;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    public partial class FamilyUtility
    {
        /// <summary>
        /// Assigns the materials named in materialChangeParams to the material parameters of the
        /// family types. A material not found at first is retried after opening the document at its
        /// DocumentFromPath. changedValue becomes true once any FamilyManager.Set succeeds and is
        /// never set back to false here. Problems are appended to errorMessage rather than thrown.
        /// </summary>
        private static void AssignNewMaterialValuesForParameters(Document familyDocument, oFamily family, List<ParameterData> materialChangeParams, ref bool changedValue, ref string errorMessage)
        {
            try
            {
                FamilyManager familyManager = familyDocument.FamilyManager;

                // Collects the family's type parameters so that the work below proceeds only when
                // at least one relevant parameter is left after filtering.
                List<FamilyParameter> familyTypeParams = TypeCatalogInfo.ExtracFamilyTypesParameters(familyDocument);

                if (!CollectionUtils.IsNullOrEmptyIList(familyTypeParams))
                {
                    // Keeps a parameter when it is material-typed or when its name matches a
                    // requested ParameterName. For example, a text parameter named in the list
                    // survives, while an unlisted length parameter is removed. The filtered list
                    // is then only checked for emptiness.
                    familyTypeParams.RemoveAll(fp => fp.Definition.GetDataType() != SpecTypeId.Reference.Material && !materialChangeParams.Any(x => x.ParameterName == fp.Definition.Name));
                }

                // Groups the requests by source document path, so entries that share one material
                // file are handled together, and a document opened for that group can be closed
                // after the group's last entry.
                var groupedMatParams = materialChangeParams.GroupBy(x => x.Material.DocumentFromPath);

                if (!CollectionUtils.IsNullOrEmptyIList(familyTypeParams))
                {
                    // Selects the oType objects that carry a material-typed parameter with a
                    // material set and equal to a requested entry. Only FamilyTypes whose names
                    // match these oTypes receive values.
                    List<oType> types = family.Types.FindAll(t => t.Parameters.Any(x => x.BuiltInParameterType == SpecTypeId.Reference.Material && x.Material != null && materialChangeParams.Any(mP => mP.Equals(x))));

                    if (!CollectionUtils.IsNullOrEmptyIList(types))
                    {
                        foreach (var group in groupedMatParams)
                        {
                            // Holds a document opened from disk during this group, so that it can
                            // be closed once every entry in the group is processed.
                            Document materialDoc = null;

                            foreach (ParameterData parameterData in group)
                            {
                                try
                                {
                                    Document destinationDoc = null;
                                    // When the lookup fills destinationDoc, the material it
                                    // returned lives in that other document and has to be copied
                                    // into the family before it can be referenced.
                                    Material material = MaterialInfoUtils.GetMaterial(familyDocument, ref destinationDoc, parameterData.Material);

                                    // Opens the source file only when the first lookup found
                                    // nothing and the file exists, then repeats the same lookup
                                    // while that document is open in the application.
                                    if (material == null && InputOutputUtilities.FileExists(parameterData.Material.DocumentFromPath))
                                    {
                                        materialDoc = familyDocument.Application.OpenDocumentFile(parameterData.Material.DocumentFromPath);

                                        material = MaterialInfoUtils.GetMaterial(familyDocument, ref destinationDoc, parameterData.Material);
                                    }

                                    if (destinationDoc != null)
                                    {
                                        // Duplicates the material into the family document. The
                                        // returned ids belong to the copy, and the copy is what
                                        // the parameter must reference.
                                        ICollection<ElementId> transferedElements = TransfferBetweenProjects.DuplicateElementsAcrossDocuments(destinationDoc, new List<ElementId>() { material.Id }, familyDocument);

                                        // Drops the reference to the material in the other
                                        // document. If the copy returned no ids, nothing foreign
                                        // is assigned, and one of the not-found messages below is
                                        // logged instead.
                                        material = null;

                                        if (transferedElements != null && transferedElements.Count > 0)
                                        {
                                            // Takes the first returned id, since exactly one
                                            // element id was passed for duplication.
                                            material = CollectorUtils.GetElement(familyDocument, transferedElements.ElementAt(0)) as Material;
                                        }
                                    }

                                    if (material != null)
                                    {
                                        // Resolves the family parameter by the requested name.
                                        // When it is null, nothing is set and no message is added.
                                        FamilyParameter param = ParameterUtilsAc.GetParameter(familyManager, parameterData.ParameterName, true);

                                        if (param != null)
                                        {
                                            // Tries every pair of a selected oType and a
                                            // FamilyType, setting the value only where their names
                                            // match. CurrentType is not restored afterwards, so it
                                            // stays on the last type that was set.
                                            foreach (oType type in types)
                                            {
                                                foreach (Autodesk.Revit.DB.FamilyType ft in familyManager.Types)
                                                {
                                                    try
                                                    {
                                                        string typeName = ft.Name;

                                                        // A blank or whitespace type name is compared as the
                                                        // family name, so an oType named like the family
                                                        // matches an unnamed FamilyType.
                                                        if (string.IsNullOrEmpty(typeName.Trim()))
                                                        {
                                                            typeName = family.FamilyName;
                                                        }

                                                        if (type.Name == typeName)
                                                        {
                                                            // FamilyManager.Set writes to the current type, so
                                                            // the matching type has to be made current before
                                                            // the value is set.
                                                            familyManager.CurrentType = ft;

                                                            familyManager.Set(param, material.Id);

                                                            changedValue = true;
                                                        }
                                                    }
                                                    catch (Exception exc)
                                                    {
                                                        try
                                                        {
                                                            // A failure for one FamilyType is logged with that
                                                            // type's name, and the loop continues with the next
                                                            // type. The empty catch stops a failure while
                                                            // logging from escaping.
                                                            AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, ft.Name, exc.Message), ref errorMessage);
                                                        }
                                                        catch
                                                        {

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (!InputOutputUtilities.FileExists(parameterData.Material.DocumentFromPath))
                                    {
                                        // The material could not be obtained and its file is
                                        // absent. The message includes the parameter, material,
                                        // family and path.
                                        AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageMaterialFileNotFound"), parameterData.ParameterName, parameterData.Material.Name, family.FamilyName, parameterData.Material.DocumentFromPath), ref errorMessage);
                                    }
                                    else
                                    {
                                        // The file exists, but no material could be found in it or
                                        // copied from it.
                                        AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageMaterialNotFound"), parameterData.ParameterName, parameterData.Material.Name, family.FamilyName, parameterData.Material.DocumentFromPath), ref errorMessage);
                                    }
                                }
                                catch (Exception exc)
                                {
                                    try
                                    {
                                        // Any other failure for this entry is logged without a
                                        // type name, and the next entry in the group is still
                                        // processed.
                                        AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, "", exc.Message), ref errorMessage);
                                    }
                                    catch
                                    {

                                    }
                                }
                            }

                            // Closes the source document opened during this group without saving
                            // its changes.
                            if (materialDoc != null)
                            {
                                materialDoc.Close(false);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                try
                {
                    // A failure outside the per-entry handling, for example while gathering
                    // parameters or types, is logged and ends the method.
                    AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, "", exc.Message), ref errorMessage);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Assigns new values for family parameters.
        /// </summary>
        private static void AssignNewValuesForParameters(Document familyDocument, oFamily family, List<ParameterData> parametersChangedValue, ref bool changedValue, ref string errorMessage)
        {
            // Does nothing for a null or non-family document, a null family, or a null or empty
            // change list. parametersChangedValue is the caller's list and is modified below.
            if (familyDocument != null && familyDocument.IsFamilyDocument && family != null && parametersChangedValue != null && parametersChangedValue.Count > 0)
            {
                // Every change made here shares one SubTransaction so that an escaping exception
                // can undo them together. A SubTransaction can only start inside a transaction
                // that is already open on the document.
                SubTransaction subTrans = new SubTransaction(familyDocument);

                try
                {
                    subTrans.Start();

                    FamilyManager familyManager = familyDocument.FamilyManager;

                    // Entries whose Type equals Family_Button_Family go through
                    // SetFamilyOwnerParameter first and are then removed from
                    // parametersChangedValue, a removal the caller also sees.
                    List<ParameterData> familyOwnerParamsForChange = parametersChangedValue.FindAll(fp => fp.Type == SBGlobalConstants.Family_Button_Family);

                    if (!CollectionUtils.IsNullOrEmptyIList(familyOwnerParamsForChange))
                    {
                        parametersChangedValue.RemoveAll(fp => fp.Type == SBGlobalConstants.Family_Button_Family);

                        foreach (ParameterData parForChange in familyOwnerParamsForChange)
                        {
                            // Each call's result is combined into changedValue, so it stays true
                            // once any family-owned entry was set.
                            changedValue = SetFamilyOwnerParameter(familyDocument, parForChange, ref errorMessage) || changedValue;
                        }
                    }

                    // When the family has FamilyTypes, changes are applied type by type. Otherwise
                    // the else branch writes the first oType's changes after making sure a current
                    // type exists.
                    FamilyTypeSet types = familyManager.Types;

                    if (types.Size > 0)
                    {
                        Autodesk.Revit.DB.FamilyType originalFamilyType = null;

                        try
                        {
                            // Remembers the current type so that it can be restored after the
                            // loop. If reading it fails, originalFamilyType stays null and no
                            // restore happens.
                            originalFamilyType = familyManager.CurrentType;
                        }
                        catch
                        {
                            
                        }

                        foreach (Autodesk.Revit.DB.FamilyType type in types)
                        {
                            try
                            {
                                string typeName = type.Name;

                                if (string.IsNullOrEmpty(typeName.Trim()))
                                {
                                    typeName = family.FamilyName;
                                }

                                // Records the entries already written through
                                // SetFamilyOwnerParameter for this FamilyType, so an equal entry
                                // met again for the same type is skipped. The list starts empty
                                // for every FamilyType.
                                List<ParameterData> parForChange = new List<ParameterData>();

                                // Reads the parameters of oTypes named like this FamilyType,
                                // keeping only those whose Name equals Family_Button_Editable
                                // (compared after ToLower on both sides) and whose state is marked
                                // as changed.
                                foreach (ParameterData par in family.Types.Where(x => x.Name.Equals(typeName)).SelectMany(x => x.Parameters).Where(x => x.Name.ToLower().Equals(SBGlobalConstants.Family_Button_Editable.ToLower()) && x.parameterState.changedValue))
                                {
                                    if (CollectionUtils.IsNullOrEmptyIList(parForChange) || !parForChange.Any(x => x.Equals(par)))
                                    {
                                        // Switches CurrentType only when its name differs, because
                                        // the value is written to whichever type is current.
                                        if (familyManager.CurrentType.Name != type.Name)
                                        {
                                            familyManager.CurrentType = type;
                                        }

                                        // changedValue is passed by ref and is read right after
                                        // this call to decide whether the fallback runs.
                                        AssignValueForFamilyParameter(familyManager, par, family.FamilyName, ref errorMessage, ref changedValue);

                                        try
                                        {
                                            // Falls back to SetFamilyOwnerParameter only while
                                            // changedValue is still false and no family parameter
                                            // with this name exists. Once changedValue is true,
                                            // later entries never reach this fallback.
                                            if (!changedValue && ParameterUtilsAc.GetParameter(familyManager, par.ParameterName, true) == null)
                                            {
                                                changedValue = SetFamilyOwnerParameter(familyDocument, par, ref errorMessage);

                                                if (changedValue)
                                                {
                                                    parForChange.Add(par);
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                try
                                {
                                    // An error for one FamilyType is logged with that type's name,
                                    // and the remaining types still run.
                                    AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, type.Name, exc.Message), ref errorMessage);
                                }
                                catch
                                {
                                    
                                }
                            }
                        }

                        try
                        {
                            // Puts the remembered type back, comparing names to skip a switch that
                            // is not needed. A failure here is ignored.
                            if (originalFamilyType != null && familyManager.CurrentType.Name != originalFamilyType.Name)
                            {
                                familyManager.CurrentType = originalFamilyType;
                            }
                        }
                        catch
                        {
                            
                        }
                    }
                    else
                    {
                        try
                        {
                            // With no FamilyTypes in the document, only the first oType's
                            // parameters are considered, and only when that oType and its
                            // parameter list exist.
                            if (!CollectionUtils.IsNullOrEmptyIList(family.Types) && family.Types[0] != null && !CollectionUtils.IsNullOrEmptyIList(family.Types[0].Parameters))
                            {
                                foreach (ParameterData par in family.Types[0].Parameters)
                                {
                                    // Handles entries that are marked as changed or whose status
                                    // is AddedNestedFamily or AddedCustomCode. Other entries of
                                    // the first oType are left untouched.
                                    if (par != null && par.parameterState != null && (par.parameterState.changedValue || par.parameterState.parameterStatus == ActionStatus.AddedNestedFamily || par.parameterState.parameterStatus == ActionStatus.AddedCustomCode))
                                    {
                                        // When no type is current, creates a type named after the
                                        // first oType. A failure to create it is ignored, and the
                                        // assignment is still attempted.
                                        if (familyManager.CurrentType == null)
                                        {
                                            try
                                            {
                                                familyManager.NewType(family.Types[0].Name);
                                            }
                                            catch
                                            {
                                                
                                            }
                                        }

                                        AssignValueForFamilyParameter(familyManager, par, family.FamilyName, ref errorMessage, ref changedValue);

                                        try
                                        {
                                            // Uses the same fallback as the per-type loop: it runs
                                            // only while nothing has been changed yet and the
                                            // parameter is absent from the family.
                                            if (!changedValue && ParameterUtilsAc.GetParameter(familyManager, par.ParameterName, true) == null)
                                            {
                                                changedValue = SetFamilyOwnerParameter(familyDocument, par, ref errorMessage);
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            try
                            {
                                // A failure in the no-types branch is logged without a type name,
                                // so the commit below still runs.
                                AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, "", exc.Message), ref errorMessage);
                            }
                            catch
                            {

                            }
                        }
                    }

                    // Reached only when no exception escaped the steps above.
                    subTrans.Commit();
                }
                catch (Exception exc)
                {
                    try
                    {
                        AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, "", exc.Message), ref errorMessage);
                    }
                    catch
                    {

                    }

                    // Rolls back only while the subtransaction is still Started, for example not
                    // when Start itself threw. changedValue and errorMessage keep whatever was set
                    // before the failure, even though the document changes are undone.
                    if (subTrans != null && subTrans.GetStatus() == TransactionStatus.Started)
                    {
                        subTrans.RollBack();
                    }
                }

                if (subTrans != null)
                {
                    // Disposed on both the success path and the failure path once the work is
                    // done.
                    subTrans.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds each entry as a non-shared family parameter using its name, group, data type and
        /// instance flag, then writes initial values for entries marked AddedNewFamilyParameter.
        /// created becomes true when any addition returns a parameter, is also passed by ref to the
        /// value assignment, and is never reset to false here.
        /// </summary>
        private static void CreateFamilyParametersForFamilyDocument(Document familyDocument, oFamily family, List<ParameterData> familyParametersForCreation, ref bool created, ref string errorMessage)
        {
            // Runs only for a family document, a non-null family and a non-empty creation list.
            if (familyDocument != null && familyDocument.IsFamilyDocument && family != null && familyParametersForCreation != null && familyParametersForCreation.Count > 0)
            {
                SubTransaction subTrans = new SubTransaction(familyDocument);

                try
                {
                    subTrans.Start();

                    FamilyManager familyManager = familyDocument.FamilyManager;

                    foreach (ParameterData par in familyParametersForCreation)
                    {
                        try
                        {
                            // A returned parameter counts as success. Only the flag is kept, not
                            // the number of parameters added.
                            if (familyManager.AddParameter(par.ParameterName, par.BuiltInParamGroup, par.BuiltInParameterType, par.ParameterIsInstance) != null)
                            {
                                created = true;
                            }
                        }
                        catch (Exception exc)
                        {
                            // A failure is logged only when no parameter of that name exists
                            // afterwards. For example, an entry whose name is already in use in
                            // the family fails without a message.
                            if (ParameterUtilsAc.GetParameter(familyManager, par.ParameterName, true) == null)
                            {
                                AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageFamilyParameterCreationError"), family.FamilyName, par.ParameterName, exc.Message), ref errorMessage);
                            }
                        }
                    }

                    // Commits the additions before any values are written and then reopens the
                    // subtransaction, so a failure during value assignment rolls back only the
                    // values while the new parameters remain.
                    subTrans.Commit();

                    subTrans.Start();

                    FamilyTypeSet types = familyManager.Types;

                    if (types.Size > 0)
                    {
                        Autodesk.Revit.DB.FamilyType originalFamilyType = null;

                        try
                        {
                            originalFamilyType = familyManager.CurrentType;
                        }
                        catch
                        {
                            
                        }

                        foreach (Autodesk.Revit.DB.FamilyType type in types)
                        {
                            try
                            {
                                // Each FamilyType is made current unconditionally before values
                                // from the matching oTypes are written to it.
                                familyManager.CurrentType = type;

                                string typeName = type.Name;

                                if (string.IsNullOrEmpty(typeName.Trim()))
                                {
                                    typeName = family.FamilyName;
                                }

                                // Visits every oType whose name matches. Within them, only
                                // non-shared entries with status AddedNewFamilyParameter get a
                                // value, so an entry marked AddedNewSharedParameter is not written
                                // here.
                                foreach (oType fType in family.Types)
                                {
                                    if (fType != null && fType.Name.Equals(typeName) && fType.Parameters != null)
                                    {
                                        foreach (ParameterData par in fType.Parameters)
                                        {
                                            if (par != null && !par.isShared && par.parameterState != null && par.parameterState.parameterStatus == ActionStatus.AddedNewFamilyParameter)
                                            {
                                                AssignValueForFamilyParameter(familyManager, par, family.FamilyName, ref errorMessage, ref created);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                try
                                {
                                    // An error for one FamilyType is logged with its name, and the
                                    // loop moves on to the next type.
                                    AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, type.Name, exc.Message), ref errorMessage);
                                }
                                catch
                                {
                                    
                                }
                            }
                        }

                        try
                        {
                            // Restores the remembered type without comparing names. Any failure is
                            // ignored.
                            if (originalFamilyType != null)
                            {
                                familyManager.CurrentType = originalFamilyType;
                            }
                        }
                        catch
                        {
                            
                        }
                    }
                    else
                    {
                        try
                        {
                            // With no FamilyTypes, values are taken straight from the creation
                            // list rather than from family.Types, using the same non-shared,
                            // AddedNewFamilyParameter filter. Any exception quietly ends this
                            // loop.
                            foreach (ParameterData par in familyParametersForCreation)
                            {
                                if (par != null && !par.isShared && par.parameterState != null && par.parameterState.parameterStatus == ActionStatus.AddedNewFamilyParameter)
                                {
                                    AssignValueForFamilyParameter(familyManager, par, family.FamilyName, ref errorMessage, ref created);
                                }
                            }
                        }
                        catch
                        {

                        }
                    }

                    // Commits the value assignments of the second phase.
                    subTrans.Commit();
                }
                catch (Exception exc)
                {
                    try
                    {
                        AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, "", exc.Message), ref errorMessage);
                    }
                    catch
                    {

                    }

                    // Rolls back whichever phase is open. A first phase that was already committed
                    // stays applied when the failure happens in the second phase.
                    if (subTrans != null && subTrans.GetStatus() == TransactionStatus.Started)
                    {
                        subTrans.RollBack();
                    }
                }

                if (subTrans != null)
                {
                    // Disposed on every path once the work has finished.
                    subTrans.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates shared parameters and assigns values to new parameters when parameter status is set to AddedNewSharedParameter.
        /// </summary>
        private static void CreateSharedParametersForFamilyDocument(Document familyDocument, oFamily family, List<ParameterData> familyParametersForCreation, ref bool created, ref string errorMessage)
        {
            // Runs only for a family document, a non-null family and a non-empty creation list.
            if (familyDocument != null && familyDocument.IsFamilyDocument && family != null && familyParametersForCreation != null && familyParametersForCreation.Count > 0)
            {
                SubTransaction subTrans = new SubTransaction(familyDocument);

                try
                {
                    subTrans.Start();

                    FamilyManager familyManager = familyDocument.FamilyManager;

                    // Keeps the application's shared parameter file path so that it can be put
                    // back once all entries have been added.
                    string sharedParametersFile = familyDocument.Application.SharedParametersFilename;

                    foreach (ParameterData par in familyParametersForCreation)
                    {
                        try
                        {
                            // reset records that the entry's own file is in use. A definition
                            // missing from that file is then created in the temporary file rather
                            // than in the entry's file.
                            bool reset = false;

                            if (!string.IsNullOrWhiteSpace(par.parameterState.sharedParameterFile) && InputOutputUtilities.FileExists(par.parameterState.sharedParameterFile))
                            {
                                familyDocument.Application.SharedParametersFilename = par.parameterState.sharedParameterFile;

                                reset = true;
                            }
                            else
                            {
                                // Without a usable file of its own, the entry is looked up in the
                                // temporary shared parameter file obtained from
                                // AccessOrCreateSharedParametersFile.
                                familyDocument.Application.SharedParametersFilename = SharedParameters.AccessOrCreateSharedParametersFile(SBGlobalConstants.File_temporarySharedParametersFile, true, false, false);
                            }

                            DefinitionFile definitionFile = familyDocument.Application.OpenSharedParameterFile();

                            // An entry is skipped without a message when no shared parameter file
                            // can be opened.
                            if (definitionFile == null)
                            {
                                continue;
                            }

                            // Looks for an existing definition that matches both the name and the
                            // data type before creating a new one.
                            Definition definition = SharedParameterUtils.LookUpForDefinitionInInformationFile(definitionFile, par.ParameterName, par.BuiltInParameterType);

                            if (definition == null)
                            {
                                if (reset)
                                {
                                    // Switches to the temporary file and reopens it, so that the
                                    // new definition is written there instead of into the entry's
                                    // own file.
                                    familyDocument.Application.SharedParametersFilename = SharedParameters.AccessOrCreateSharedParametersFile(SBGlobalConstants.File_temporarySharedParametersFile, true, false, false);

                                    definitionFile = familyDocument.Application.OpenSharedParameterFile();
                                }

                                if (definitionFile != null)
                                {
                                    // Builds a visible definition from the entry's name, data type
                                    // and group. A Guid that parses is copied onto newDef so the
                                    // shared parameter keeps that identity, while an empty or
                                    // unparsable Guid leaves newDef.guid untouched.
                                    SharedParameters.Definition newDef = new SharedParameters.Definition(par.ParameterName, par.BuiltInParameterType, null, par.BuiltInParamGroup)
                                    {
                                        Visible = true
                                    };

                                    Guid guid = Guid.Empty;

                                    if (!string.IsNullOrWhiteSpace(par.Guid) && Guid.TryParse(par.Guid, out guid))
                                    {
                                        newDef.guid = guid;
                                    }

                                    // Creates the definition in the open file, passing
                                    // CurrentComponent.Component.DisplayName together with newDef.
                                    definition = SharedParameters.CreateDefinitionInInformationFile(definitionFile, CurrentComponent.Component.DisplayName, newDef);
                                }
                                else
                                {
                                    // Skips the entry when the temporary file could not be opened.
                                    continue;
                                }
                            }

                            // Adds the parameter from the shared definition with the entry's group
                            // and instance flag. created is set once, and later additions leave it
                            // true.
                            if (definition != null && familyManager.AddParameter(definition as ExternalDefinition, par.BuiltInParamGroup, par.ParameterIsInstance) != null && !created)
                            {
                                created = true;
                            }
                        }
                        catch (Exception exc)
                        {
                            // As with family parameters, a failure is logged only when no
                            // parameter of that name exists afterwards.
                            if (ParameterUtilsAc.GetParameter(familyManager, par.ParameterName, true) == null)
                            {
                                AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageSharedParameterCreationError"), family.FamilyName, par.ParameterName, exc.Message), ref errorMessage);
                            }
                        }
                    }

                    // Commits the additions and reopens the subtransaction for the value phase, so
                    // the new shared parameters survive a later rollback.
                    subTrans.Commit();

                    subTrans.Start();

                    // Restores the application's original shared parameter file before any values
                    // are written.
                    familyDocument.Application.SharedParametersFilename = sharedParametersFile;

                    try
                    {
                        // Asks ApplicationData for the temporary file using
                        // FileExistsAction.Delete. Errors are ignored so that value assignment
                        // still runs.
                        ApplicationData.GetFileName(SBGlobalConstants.File_temporarySharedParametersFile, ApplicationData.FileExistsAction.Delete);
                    }
                    catch
                    {
                        
                    }

                    FamilyTypeSet types = familyManager.Types;

                    if (types.Size > 0)
                    {
                        Autodesk.Revit.DB.FamilyType originalFamilyType = null;

                        try
                        {
                            originalFamilyType = familyManager.CurrentType;
                        }
                        catch
                        {
                            
                        }

                        foreach (Autodesk.Revit.DB.FamilyType type in types)
                        {
                            try
                            {
                                // Each FamilyType is made current before its matching entries are
                                // written.
                                familyManager.CurrentType = type;

                                string typeName = type.Name;

                                if (string.IsNullOrEmpty(typeName.Trim()))
                                {
                                    typeName = family.FamilyName;
                                }

                                foreach (oType fType in family.Types)
                                {
                                    if (fType != null && fType.Name.Equals(typeName) && fType.Parameters != null)
                                    {
                                        foreach (ParameterData par in fType.Parameters)
                                        {
                                            // Only shared entries with status
                                            // AddedNewSharedParameter get a value here, mirroring
                                            // the non-shared filter in
                                            // CreateFamilyParametersForFamilyDocument.
                                            if (par != null && par.isShared && par.parameterState != null && par.parameterState.parameterStatus == ActionStatus.AddedNewSharedParameter)
                                            {
                                                AssignValueForFamilyParameter(familyManager, par, family.FamilyName, ref errorMessage, ref created);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception exc)
                            {
                                try
                                {
                                    // An error for one FamilyType is logged with its name, and the
                                    // next type still runs.
                                    AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, type.Name, exc.Message), ref errorMessage);
                                }
                                catch
                                {

                                }
                            }
                        }

                        try
                        {
                            if (originalFamilyType != null)
                            {
                                // Restores the remembered type. Any failure is ignored.
                                familyManager.CurrentType = originalFamilyType;
                            }
                        }
                        catch
                        {

                        }
                    }
                    else
                    {
                        try
                        {
                            // With no FamilyTypes, values come from the creation list under the
                            // same shared, AddedNewSharedParameter filter. Any exception quietly
                            // ends this loop.
                            foreach (ParameterData par in familyParametersForCreation)
                            {
                                if (par != null && par.isShared && par.parameterState != null && par.parameterState.parameterStatus == ActionStatus.AddedNewSharedParameter)
                                {
                                    AssignValueForFamilyParameter(familyManager, par, family.FamilyName, ref errorMessage, ref created);
                                }
                            }
                        }
                        catch
                        {

                        }
                    }

                    // Commits the value assignments of the second phase.
                    subTrans.Commit();
                }
                catch (Exception exc)
                {
                    try
                    {
                        AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, "", exc.Message), ref errorMessage);
                    }
                    catch
                    {

                    }

                    // Rolls back only the phase that is still open. A first phase that was already
                    // committed stays applied.
                    if (subTrans != null && subTrans.GetStatus() == TransactionStatus.Started)
                    {
                        subTrans.RollBack();
                    }
                }

                if (subTrans != null)
                {
                    // Disposed on every path once the work has finished.
                    subTrans.Dispose();
                }
            }
        }

        /// <summary>
        /// Converts parameters to shared parameters
        /// </summary>
        private static void ConvertToSharedParametersForFamilyDocument(Document familyDocument, oFamily family, List<ParameterData> parametersForConversion, ref bool converted, ref string errorMessage)
        {
            // For each entry, finds the family parameter under its first old name and replaces it
            // with a matching definition from a shared parameter file. Entries without a
            // definition, an old name or an old parameter are skipped without a message. converted
            // is overwritten by each replacement made, so it reflects only the last one.
            if (familyDocument != null && familyDocument.IsFamilyDocument && family != null && parametersForConversion.IsNotEmpty())
            {
                SubTransaction subTrans = new SubTransaction(familyDocument);

                try
                {
                    subTrans.Start();

                    FamilyManager familyManager = familyDocument.FamilyManager;

                    var familyInstances = GetElementsInstances(familyDocument);

                    string sharedParametersFile = familyDocument.Application.SharedParametersFilename;

                    foreach (ParameterData par in parametersForConversion)
                    {
                        try
                        {
                            // fParam is the entry's current parameter as found by GetParameter. It
                            // is consulted only to decide whether a rename is needed before the
                            // replacement.
                            FamilyParameter fParam = GetParameter(familyDocument.FamilyManager, par);

                            // currentFile is the path in effect before this entry switches to its
                            // own file.
                            string currentFile = familyDocument.Application.SharedParametersFilename;

                            try
                            {
                                // Uses the entry's own shared parameter file when it exists.
                                // Otherwise the application's current file is searched.
                                if (InputOutputUtilities.FileExists(par?.parameterState?.sharedParameterFile))
                                {
                                    familyDocument.Application.SharedParametersFilename = par.parameterState.sharedParameterFile;
                                }
                            }
                            catch
                            {

                            }

                            DefinitionFile definitionFile = familyDocument.Application.OpenSharedParameterFile();

                            if (definitionFile == null)
                            {
                                continue;
                            }

                            // The first old name identifies the parameter as it exists before
                            // conversion. An empty oldParameterName gives null, and the entry is
                            // not converted.
                            string oldName = par.parameterState.oldParameterName.FirstOrDefault();

                            var origPar = ParameterUtilsAc.GetParameter(familyManager, oldName, true);

                            // The shared definition must match both the entry's new name and its
                            // data type, or the entry is skipped.
                            Definition definition = SharedParameterUtils.LookUpForDefinitionInInformationFile(definitionFile, par.ParameterName, par.BuiltInParameterType);

                            if (definition == null)
                            {
                                continue;
                            }

                            var exParameter = definition as ExternalDefinition;

                            if (exParameter != null && oldName != null)
                            {
                                if (origPar != null)
                                {
                                    if (!fParam.IsShared)
                                    {
                                        // A non-shared parameter is first renamed to its name plus
                                        // a new GUID. For example, Width becomes Width followed by
                                        // 36 GUID characters, so its old name no longer belongs to
                                        // it when the shared definition takes its place.
                                        var uniqueName = origPar.Definition.Name + Guid.NewGuid().ToString();

                                        familyManager.RenameParameter(origPar, uniqueName);
                                    }

                                    // The replacement keeps the original parameter's group and its
                                    // instance or type setting, so only the definition changes.
                                    var replaceResult = familyManager.ReplaceParameter(origPar, exParameter, ParameterUtilsAc.GetParameterGroupForgeId(origPar.Definition), origPar.IsInstance);

                                    converted = replaceResult != null;

                                    familyDocument.Application.SharedParametersFilename = currentFile;
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // Failures go to the log file under the family path rather than to
                            // errorMessage, and the next entry still runs.
                            LoggingUtilities.WriteToLogFileMessage(exc.Message, family.Path);
                        }
                        finally
                        {
                            try
                            {
                                // Always puts back the file that was active when the method
                                // started. This also runs for entries skipped by continue, because
                                // finally executes when continue leaves the try.
                                familyDocument.Application.SharedParametersFilename = sharedParametersFile;
                            }
                            catch
                            {

                            }
                        }
                    }

                    subTrans.Commit();
                }
                catch (Exception)
                {
                    // Unlike the other methods, an escaping exception is not logged here. The
                    // subtransaction is only rolled back when it is still Started.
                    if (subTrans != null && subTrans.GetStatus() == TransactionStatus.Started)
                    {
                        subTrans.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the family instances of the document.
        /// </summary>
        public static List<FamilyInstance> GetElementsInstances(Autodesk.Revit.DB.Document doc)
        {
            // Returns an empty list when the document contains no family instances.
            List<FamilyInstance> familyInstances = new List<FamilyInstance>();

            FilteredElementCollector collector = new FilteredElementCollector(doc);

            // OfClass restricts the collector to FamilyInstance elements, so the as cast below
            // yields an instance for every element visited.
            collector.OfClass(typeof(FamilyInstance));

            FilteredElementIterator iterator = collector.GetElementIterator();

            // Reset places the iterator before the first element, so the first MoveNext returns
            // the first match.
            iterator.Reset();

            while (iterator.MoveNext())
            {
                FamilyInstance fi = iterator.Current as FamilyInstance;

                familyInstances.Add(fi);
            }

            return familyInstances;
        }
    }
}
