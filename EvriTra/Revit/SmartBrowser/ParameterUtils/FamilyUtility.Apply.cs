using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Autodesk.Revit.DB;
using EvriTra.ElementUtils;
using EvriTra.ElementUtils.TypeCatalogUtilities;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Utilities.WebUtils;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils;

/// <summary>
/// The steps OpenAndModifyFamilies applies a job with: the family files (delete, rename) and, in
/// the open family document, its types and its parameters.
/// </summary>
public partial class FamilyUtility
{
    private static void AddMessageToErrorMessagesAndLogFile(string message, ref string errorMessage)
    {
        errorMessage += "\r\n" + message;
        LoggingUtilities.WriteToLogFile(message);
    }

    /// <summary>
    /// The file the family is read from and where it is kept: a cloud family (a web address) is
    /// downloaded first; an empty path gives an empty file path.
    /// </summary>
    private static void GetFileParams(string path, ref string familyFullFilePath, ref LibraryStorageType storageType)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        if (URLUtils.IsValidURL(path))
        {
            storageType = LibraryStorageType.CloudShared;
            string typeCatalogPath = null;
            try
            {
                DownloadFamilyFiles(path, ref familyFullFilePath, ref typeCatalogPath);
            }
            catch (WebException ex)
            {
                LoggingUtilities.WriteToLogFile(ex.Message, path);
            }
            return;
        }
        storageType = LibraryStorageType.LocalShared;
        familyFullFilePath = path;
    }

    /// <summary>
    /// The job's family keeps the creation date the library gives the same file.
    /// </summary>
    private static void InsertCreatedDate(oFamily family, Families originalFamilies)
    {
        if (string.IsNullOrEmpty(family.DateCreated) && originalFamilies?.Family != null)
        {
            family.DateCreated = originalFamilies.Family.FirstOrDefault(f => f.Path == family.Path)?.DateCreated;
        }
    }

    /// <summary>
    /// Deletes the family file with its type catalog, preview, DWFX file and numbered backups.
    /// </summary>
    private static void DeleteFamily(oFamily family, ref string errorMessage)
    {
        try
        {
            DeleteBackupFiles(family.Path);
            foreach (string file in new[] { family.Path, Path.ChangeExtension(family.Path, ".txt"), family.PNGPath, family.DWFXPath })
            {
                if (InputOutputUtilities.FileExists(file))
                {
                    InputOutputUtilities.RemoveReadOnlyAtribute(file);
                    File.Delete(file);
                }
            }
        }
        catch (Exception ex)
        {
            AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, family.Path, ex.Message), ref errorMessage);
        }
    }

    /// <summary>
    /// Deletes the family (and its type catalog) from the cloud library.
    /// </summary>
    private static void DeleteCloudFamily(oFamily family, ref string errorMessage)
    {
        foreach (string url in new[] { family.Path, Path.ChangeExtension(family.Path, ".txt") })
        {
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Method = "DELETE";
                request.GetResponse().Dispose();
            }
            catch (WebException ex)
            {
                if (url == family.Path)
                {
                    AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, family.Path, ex.Message), ref errorMessage);
                }
            }
        }
    }

    /// <summary>
    /// Renames the family file (and its type catalog, preview and DWFX file) to the family's new
    /// name; false when a file of that name is there already or the move fails.
    /// </summary>
    private static bool RenameFamily(ref oFamily family, ref string errorMessage)
    {
        oFamily renamed = family;
        string oldPath = family.Path;
        string oldPng = family.PNGPath;
        string oldDwfx = family.DWFXPath;
        FormatPaths(ref renamed);
        try
        {
            if (InputOutputUtilities.FileExists(renamed.Path))
            {
                AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageFamilyRenameError"), family.FamilyName, renamed.Path, ""), ref errorMessage);
                return false;
            }
            File.Move(oldPath, renamed.Path);
            foreach (var move in new[] { (Path.ChangeExtension(oldPath, ".txt"), Path.ChangeExtension(renamed.Path, ".txt")), (oldPng, renamed.PNGPath), (oldDwfx, renamed.DWFXPath) })
            {
                if (InputOutputUtilities.FileExists(move.Item1) && move.Item1 != move.Item2)
                {
                    File.Move(move.Item1, move.Item2);
                }
            }
            family = renamed;
            return true;
        }
        catch (Exception ex)
        {
            AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageFamilyRenameError"), family.FamilyName, oldPath, ex.Message), ref errorMessage);
            return false;
        }
    }

    /// <summary>
    /// The family's file, preview and DWFX paths take its (new) name, each in its own folder.
    /// </summary>
    private static void FormatPaths(ref oFamily family)
    {
        string name = family.FamilyName;
        family.Path = ChangeFileName(family.Path, name);
        family.PNGPath = ChangeFileName(family.PNGPath, name);
        family.DWFXPath = ChangeFileName(family.DWFXPath, name);
    }

    private static string ChangeFileName(string path, string name)
    {
        if (string.IsNullOrEmpty(path))
        {
            return path;
        }
        return Path.Combine(Path.GetDirectoryName(path), name + Path.GetExtension(path));
    }

    /// <summary>
    /// Opens a family that has a type catalog with all the catalog's types (those the family lacks
    /// are added with the catalog's values), as the host does when the family is loaded.
    /// </summary>
    public Document GetFamilyDocumentForFamilyWithTXT(string familyPath)
    {
        Document document = UIApp.Application.OpenDocumentFile(familyPath);
        TypeCatalogInfo catalog = TypeCatalogInfo.ExtractParameterNamesAndTypeNamesFromTypeCatalogFile(Path.ChangeExtension(familyPath, ".txt"));
        FamilyManager familyManager = document?.FamilyManager;
        if (catalog == null || familyManager == null || catalog.Rows.All(r => familyManager.Types.Any(t => t.Name == r.Key)))
        {
            return document;
        }
        using (Transaction transaction = new Transaction(document))
        {
            transaction.Start(Ac.Mui.Localization.GetString("messageOpeningFile"));
            foreach (KeyValuePair<string, List<string>> row in catalog.Rows.Where(r => !familyManager.Types.Any(t => t.Name == r.Key)))
            {
                familyManager.NewType(row.Key);
                for (int i = 0; i < row.Value.Count && i < catalog.ParameterNames.Count; i++)
                {
                    FamilyParameter parameter = familyManager.get_Parameter(catalog.ParameterNames[i]);
                    if (parameter != null)
                    {
                        SetValue(familyManager, parameter, row.Value[i]);
                    }
                }
            }
            transaction.Commit();
        }
        return document;
    }

    /// <summary>
    /// Adds, renames and deletes the family's types as the job's types say.
    /// </summary>
    private static void RenameDeleteAddType(Document familyDocument, oFamily family, ref bool changed, ref string errorMessage)
    {
        FamilyManager familyManager = familyDocument.FamilyManager;
        foreach (oType type in family.Types.Where(t => t.TypeStatus != null))
        {
            try
            {
                switch (type.TypeStatus.action)
                {
                    case ActionStatus.AddType:
                        if (!familyManager.Types.Any(t => t.Name == type.Name))
                        {
                            familyManager.NewType(type.Name);
                            changed = true;
                        }
                        break;
                    case ActionStatus.RenameType:
                        // The first old name is the name the type has in the file.
                        Autodesk.Revit.DB.FamilyType renamed = familyManager.Types.FirstOrDefault(t => type.TypeStatus.OldTypeName.Contains(t.Name));
                        if (renamed != null && renamed.Name != type.Name)
                        {
                            familyManager.CurrentType = renamed;
                            familyManager.RenameCurrentType(type.Name);
                            changed = true;
                        }
                        break;
                    case ActionStatus.DeleteType:
                        Autodesk.Revit.DB.FamilyType deleted = familyManager.Types.FirstOrDefault(t => t.Name == type.Name || type.TypeStatus.OldTypeName.Contains(t.Name));
                        if (deleted != null)
                        {
                            familyManager.CurrentType = deleted;
                            familyManager.DeleteCurrentType();
                            changed = true;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageUnexpecterErrorOccurred"), family.FamilyName, type.Name, ex.Message), ref errorMessage);
            }
        }
    }

    /// <summary>
    /// Runs the change on each listed parameter found in the family (by its name or an old one);
    /// changed is set when one was made, and each failure is reported.
    /// </summary>
    private static void ForEachFamilyParameter(Document familyDocument, oFamily family, List<ParameterData> parameters, ref bool changed, ref string errorMessage, Func<FamilyManager, FamilyParameter, ParameterData, bool> change)
    {
        FamilyManager familyManager = familyDocument.FamilyManager;
        foreach (ParameterData parameterData in parameters)
        {
            try
            {
                FamilyParameter familyParameter = GetParameter(familyManager, parameterData);
                if (familyParameter != null && change(familyManager, familyParameter, parameterData))
                {
                    changed = true;
                }
            }
            catch (Exception ex)
            {
                AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageParameterModificationError"), family.FamilyName, parameterData.ParameterName, ex.Message), ref errorMessage);
            }
        }
    }

    private static void DeleteParametersFromFamily(Document familyDocument, oFamily family, List<ParameterData> parametersForRemove, ref bool deleted, ref string errorMessage)
    {
        ForEachFamilyParameter(familyDocument, family, parametersForRemove, ref deleted, ref errorMessage, (familyManager, familyParameter, parameterData) =>
        {
            familyManager.RemoveParameter(familyParameter);
            return true;
        });
    }

    /// <summary>
    /// The editor keeps a parameter's new tooltip as its Name.
    /// </summary>
    private static void ChangeParametersTooltip(Document familyDocument, oFamily family, List<ParameterData> parametersChangeTooltip, ref bool changed, ref string errorMessage)
    {
        ForEachFamilyParameter(familyDocument, family, parametersChangeTooltip, ref changed, ref errorMessage, (familyManager, familyParameter, parameterData) =>
        {
            familyManager.SetDescription(familyParameter, parameterData.Name);
            return true;
        });
    }

    private static void RenameParameters(Document familyDocument, oFamily family, List<ParameterData> parametersForRename, ref bool renamed, ref string errorMessage)
    {
        ForEachFamilyParameter(familyDocument, family, parametersForRename, ref renamed, ref errorMessage, (familyManager, familyParameter, parameterData) =>
        {
            if (familyParameter.Definition.Name == parameterData.ParameterName)
            {
                return false;
            }
            familyManager.RenameParameter(familyParameter, parameterData.ParameterName);
            return true;
        });
    }

    /// <summary>
    /// Moves each parameter to the group the editor names and makes it an instance or a type
    /// parameter as the job says.
    /// </summary>
    private static void ChangeTypeAndGroupForParameter(Document familyDocument, oFamily family, List<ParameterData> parametersForModification, ref bool changed, ref string errorMessage)
    {
        ForEachFamilyParameter(familyDocument, family, parametersForModification, ref changed, ref errorMessage, (familyManager, familyParameter, parameterData) =>
        {
            ForgeTypeId group = ParameterUtilsAc.FindParameterBuiltInGroup(ParameterUtilsAc.GetListOfStandardGroupes(), parameterData.ParameterGroup, parameterData.BuiltInParamGroup ?? ParameterUtilsAc.GetParameterGroupForgeId(familyParameter.Definition));
            bool modified = false;
            if (group != null && group != ParameterUtilsAc.GetParameterGroupForgeId(familyParameter.Definition) && familyParameter.Definition is InternalDefinition definition)
            {
                definition.SetGroupTypeId(group);
                modified = true;
            }
            if (familyParameter.IsInstance != parameterData.ParameterIsInstance)
            {
                if (parameterData.ParameterIsInstance)
                    familyManager.MakeInstance(familyParameter);
                else
                    familyManager.MakeType(familyParameter);
                modified = true;
            }
            return modified;
        });
    }

    private static void AssignFormulaForFamilyParameter(Document familyDocument, string familyName, List<ParameterData> parameters, ref bool assigned, ref string errorMessage)
    {
        ForEachFamilyParameter(familyDocument, new oFamily { FamilyName = familyName }, parameters.FindAll(p => !string.IsNullOrEmpty(p.Formula)), ref assigned, ref errorMessage, (familyManager, familyParameter, parameterData) =>
        {
            familyManager.SetFormula(familyParameter, parameterData.Formula);
            return true;
        });
    }

    private static void LockParameters(Document familyDocument, oFamily family, List<ParameterData> parametersForLock, ref bool locked, ref string errorMessage)
    {
        ForEachFamilyParameter(familyDocument, family, parametersForLock, ref locked, ref errorMessage, (familyManager, familyParameter, parameterData) =>
        {
            familyManager.SetParameterLocked(familyParameter, parameterData.parameterState.lockParameter);
            return true;
        });
    }

    /// <summary>
    /// Orders the family's parameters alphabetically; false when the order cannot be changed.
    /// </summary>
    private static bool ReorderParameters(Document familyDocument, oFamily family)
    {
        try
        {
            FamilyManager familyManager = familyDocument.FamilyManager;
            familyManager.ReorderParameters(familyManager.GetParameters().OrderBy(p => p.Definition.Name, StringComparer.CurrentCultureIgnoreCase).ToList());
            return true;
        }
        catch (Exception ex)
        {
            LoggingUtilities.WriteToLogFile(ex.Message, family.Path);
            return false;
        }
    }

    /// <summary>
    /// Adds the sub-categories the family's category lacks; each failure is added to exceptions
    /// (with skipErrors the others are still added, else the first one stops). False when none
    /// could be added.
    /// </summary>
    private static bool CreateSubCategories(Document familyDocument, List<string> subCategories, ref List<Exception> exceptions, bool skipErrors, bool skipExisting)
    {
        Category parent = familyDocument.OwnerFamily?.FamilyCategory;
        if (parent == null)
        {
            return false;
        }
        bool created = false;
        foreach (string name in subCategories)
        {
            if (parent.SubCategories.Contains(name))
            {
                created |= skipExisting;
                continue;
            }
            try
            {
                familyDocument.Settings.Categories.NewSubcategory(parent, name);
                created = true;
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
                if (!skipErrors)
                {
                    return false;
                }
            }
        }
        return created;
    }

    /// <summary>
    /// Sets a parameter of the family itself (not of its types); false when the family has no such
    /// parameter or it is read-only.
    /// </summary>
    private static bool SetFamilyOwnerParameter(Document familyDocument, ParameterData parameterData, ref string errorMessage)
    {
        Parameter parameter = ParameterUtilsAc.GetParameter(familyDocument.OwnerFamily, parameterData.ParameterName);
        if (parameter == null || parameter.IsReadOnly)
        {
            return false;
        }
        try
        {
            switch (parameter.StorageType)
            {
                case StorageType.String:
                    return parameter.Set(parameterData.ParameterValue ?? string.Empty);
                case StorageType.Integer:
                    return int.TryParse(parameterData.ParameterValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int integer) && parameter.Set(integer);
                case StorageType.Double:
                    return parameter.Set(ParseDouble(parameterData));
            }
        }
        catch (Exception ex)
        {
            AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageParameterModificationError"), familyDocument.Title, parameterData.ParameterName, ex.Message), ref errorMessage);
        }
        return false;
    }

    /// <summary>
    /// Sets the job's value (or formula) of the parameter in the family's current type; changed is
    /// set when it was set, a failure is reported.
    /// </summary>
    private static void AssignValueForFamilyParameter(FamilyManager familyManager, ParameterData parameterData, string familyName, ref string errorMessage, ref bool changed)
    {
        try
        {
            FamilyParameter familyParameter = GetParameter(familyManager, parameterData);
            if (familyParameter == null)
            {
                return;
            }
            if (parameterData.IsDeterminedByFormula && !string.IsNullOrEmpty(parameterData.Formula))
            {
                familyManager.SetFormula(familyParameter, parameterData.Formula);
                changed = true;
                return;
            }
            if (familyParameter.IsDeterminedByFormula)
            {
                familyManager.SetFormula(familyParameter, null);
            }
            if (familyParameter.StorageType == StorageType.Double)
            {
                familyManager.Set(familyParameter, ParseDouble(parameterData));
                changed = true;
            }
            else if (familyParameter.StorageType != StorageType.ElementId)
            {
                SetValue(familyManager, familyParameter, parameterData.ParameterValue);
                changed = true;
            }
        }
        catch (Exception ex)
        {
            AddMessageToErrorMessagesAndLogFile(string.Format(Ac.Mui.Localization.GetString("messageParameterModificationError"), familyName, parameterData.ParameterName, ex.Message), ref errorMessage);
        }
    }

    /// <summary>
    /// The value the editor shows, read as a number; the value read from the family when the
    /// shown one is not a number.
    /// </summary>
    private static double ParseDouble(ParameterData parameterData)
    {
        return double.TryParse(parameterData.ParameterValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : parameterData.ParameterApiValue;
    }

    /// <summary>
    /// Sets a text, a number or a yes/no value given as text in the current type.
    /// </summary>
    private static void SetValue(FamilyManager familyManager, FamilyParameter familyParameter, string value)
    {
        switch (familyParameter.StorageType)
        {
            case StorageType.String:
                familyManager.Set(familyParameter, value ?? string.Empty);
                break;
            case StorageType.Double:
                familyManager.Set(familyParameter, double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
                break;
            case StorageType.Integer:
                familyManager.Set(familyParameter, value == "Yes" ? 1 : value == "No" ? 0 : int.Parse(value, CultureInfo.InvariantCulture));
                break;
        }
    }
}
