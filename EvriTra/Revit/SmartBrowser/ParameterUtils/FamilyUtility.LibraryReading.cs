/*
 * Turns family files and project or template files into library entries for a family library
 * browser. AnalizeFamily opens a family, or uses a document the caller already holds, and records
 * file facts such as folder, size and last-write time. It writes a placeholder preview when one is
 * needed and copies each type's parameter values, then closes only the documents it opened itself.
 * UpdateFamily compares the recorded modification time with the file's, to the minute, and reruns
 * AnalizeFamily, carrying fields over from the old entry. ReadSystemFamilies groups a project's
 * element types by family name. RootPath and PngDwfxLocation must be set on the instance
 * beforehand, because they shape folder names and preview paths.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils;

/// <summary>
/// Reading family (.rfa) and project (.rvt/.rte) files into library entries: the family's name,
/// category, folder, preview and its types with their parameter values.
/// </summary>
public partial class FamilyUtility
{
    // A blank 32 x 32 preview: the host gives no rendered preview here.
    private const string BlankPreviewPng = "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAGklEQVR4nO3BAQEAAACCIP+vbkhAAQAAAO8GECAAARlDNO4AAAAASUVORK5CYII=";

    public FamilyUtility()
    {
    }

    /// <summary>
    /// Opening files goes through UIApp, so the parameterless constructor only suits callers that
    /// pass AnalizeFamily an open document; otherwise the null reference is caught and reported as
    /// a failed read.
    /// </summary>
    public FamilyUtility(UIApplication uiApp)
    {
        UIApp = uiApp;
    }

    public UIApplication UIApp { get; set; }

    /// <summary>Number of files the current read goes through.</summary>
    public int Count { get; set; }

    /// <summary>Name of the library's root folder (the folder above RootPath).</summary>
    public string RootFolder { get; set; }

    /// <summary>The library's families folder.</summary>
    public string RootPath { get; set; }

    /// <summary>Folder for previews and DWFX files; when empty they are kept beside the family.</summary>
    public string PngDwfxLocation { get; set; }

    public IProgressReportService ProgressService { get; set; }

    /// <summary>
    /// Opens the family file (or reads the given open document) and describes it as a library
    /// entry with its types and their parameter values. Returns null and sets failed when the file
    /// cannot be opened or is not a family.
    /// </summary>
    public oFamily AnalizeFamily(string path, ref bool failed, bool exportDwfx = false, Document doc = null,
        bool savePNG = true, string pngPath = "", string dwfxPath = "", bool setFamilyName = true,
        bool replaceExisting = false, bool saveThumbnail = true, bool reCreateThumbnail = false)
    {
        Document familyDocument = doc;
        try
        {
            // A file is opened only when the caller passed no document, and the finally block
            // tests doc == null so a caller's document is never closed here.
            familyDocument ??= UIApp.Application.OpenDocumentFile(path);
            // A project file opened by mistake ends here with a null result, and the finally block
            // still closes it.
            if (!familyDocument.IsFamilyDocument || familyDocument.OwnerFamily == null)
            {
                failed = true;
                return null;
            }

            // For "C:\Lib\Families\Doors\Door.rfa" this gives FamilyName "Door" and FolderName
            // "Doors"; DateModified uses the same minute-precision format that UpdateFamily
            // compares against.
            var family = new oFamily
            {
                FamilyName = setFamilyName ? Path.GetFileNameWithoutExtension(path) : familyDocument.Title,
                Category = familyDocument.OwnerFamily.FamilyCategory?.Name ?? string.Empty,
                CategoryID = familyDocument.OwnerFamily.FamilyCategoryId.Value,
                Path = path,
                RootFolder = RootPath,
                FolderName = Path.GetFileName(Path.GetDirectoryName(path)),
                ParentFolderName = GetParentFolderName(path),
                DateModified = InputOutputUtilities.GetLastWriteTime(path).ToString("yyyy-MM-dd H:mm"),
                Version = InputOutputUtilities.GetLastWriteTime(path).Year.ToString(CultureInfo.InvariantCulture),
                FileSizeBytes = new FileInfo(path).Length,
                SystemFamily = false,
            };

            family.PNGPath = string.IsNullOrEmpty(pngPath) ? GetExtraFilePath(path, ".png") : pngPath;
            // An existing preview is kept unless replacement or re-creation is asked for, and
            // nothing is written unless both savePNG and saveThumbnail are true.
            if (savePNG && saveThumbnail && (replaceExisting || reCreateThumbnail || !InputOutputUtilities.FileExists(family.PNGPath)))
            {
                SaveBlankPreview(family.PNGPath);
            }
            // The DWFX path is stored as given, with null becoming an empty string.
            family.DWFXPath = dwfxPath ?? string.Empty;

            // For types "" and "900x2100" only "900x2100" is kept; a family whose single type is
            // "" gets one type named "Door".
            foreach (FamilyType familyType in familyDocument.FamilyManager.Types)
            {
                // A blank-named type is left out when the family has other types; a single blank
                // type is named after the family.
                if (familyDocument.FamilyManager.Types.Size > 1 && string.IsNullOrWhiteSpace(familyType.Name))
                {
                    continue;
                }

                var type = new oType
                {
                    Name = string.IsNullOrWhiteSpace(familyType.Name) ? family.FamilyName : familyType.Name,
                    FamilyPath = path,
                    Family = family,
                };

                // Each type gets a row for every named family parameter, and the values are read
                // for that type.
                foreach (FamilyParameter familyParameter in familyDocument.FamilyManager.Parameters)
                {
                    if (string.IsNullOrEmpty(familyParameter.Definition.Name))
                    {
                        continue;
                    }

                    // AsValueString gives the unit-formatted text and AsDouble the raw number;
                    // both come back null for some parameters, so the row gets an empty string or
                    // 0 instead.
                    type.Parameters.Add(new ParameterData(familyParameter.Definition.Name,
                        familyType.AsValueString(familyParameter) ?? string.Empty,
                        familyParameter.IsInstance, familyParameter.StorageType == StorageType.Double)
                    {
                        BuiltInStorageType = familyParameter.StorageType,
                        ParameterApiValue = familyType.AsDouble(familyParameter) ?? 0,
                        BuiltInParameterType = familyParameter.Definition.GetDataType(),
                        BuiltInParamGroup = EvriTra.ElementUtils.ParameterUtilsAc.GetParameterGroupForgeId(familyParameter.Definition),
                        ParameterGroup = LabelUtils.GetLabelForGroup(EvriTra.ElementUtils.ParameterUtilsAc.GetParameterGroupForgeId(familyParameter.Definition)),
                        BuiltInParam = familyParameter.BuiltInParameter,
                        Guid = familyParameter.IsShared ? familyParameter.GUID.ToString() : null,
                        isShared = familyParameter.IsShared,
                        Formula = familyParameter.Formula,
                        IsDeterminedByFormula = familyParameter.IsDeterminedByFormula,
                        IsFamilyParameter = !familyParameter.IsShared && familyParameter.BuiltInParameter == BuiltInParameter.INVALID,
                        // A type's value the editor may change (applying a job sets these).
                        Name = SBGlobalConstants.Family_Button_Editable,
                        parameterState = new ParamInfoForModifyState(),
                    });
                }

                family.Types.Add(type);
            }

            return family;
        }
        catch (Exception exception)
        {
            // Any failure, including a failed open, sets failed and logs the message with the file
            // path. The flag is never reset to false, so the caller must start it out false.
            failed = true;
            LoggingUtilities.WriteToLogFile(exception.Message, path);
            return null;
        }
        finally
        {
            if (doc == null && familyDocument != null && familyDocument.IsValidObject)
            {
                // Closing with false discards any changes, leaving the family file untouched.
                familyDocument.Close(false);
            }
        }
    }

    /// <summary>
    /// Reads the family again when its file changed since the entry was written (to the minute)
    /// or its preview must be renewed, keeping the entry's creation date and folder. True when the entry was
    /// replaced.
    /// </summary>
    public bool UpdateFamily(ref oFamily family, string dateCreated, bool exportDwfx, bool updateThumbnail, bool updateThumbnailsOnSynchronization = false)
    {
        // A missing file leaves the entry as it is and reports no replacement.
        if (family == null || !InputOutputUtilities.FileExists(family.Path))
        {
            return false;
        }

        var lastWriteTime = InputOutputUtilities.GetLastWriteTime(family.Path).ToString("yyyy-MM-dd H:mm");
        // A recorded date that cannot be parsed counts as a change; write times that differ only
        // in seconds count as unchanged.
        var fileChanged = !DateTime.TryParse(family.DateModified, out var recorded) || recorded.ToString("yyyy-MM-dd H:mm") != lastWriteTime;
        var renewPreview = updateThumbnail || updateThumbnailsOnSynchronization;
        if (!fileChanged && !renewPreview)
        {
            return false;
        }

        bool failed = false;
        // An empty path makes AnalizeFamily rebuild the default preview path from the current
        // PngDwfxLocation; otherwise the recorded path is reused.
        var pngPath = updateThumbnail ? string.Empty : family.PNGPath;
        // replaceExisting is true only when a preview renewal was asked for, so a reread caused
        // only by a file change keeps an existing preview.
        var updated = AnalizeFamily(family.Path, ref failed, exportDwfx, null, true, pngPath, family.DWFXPath,
            setFamilyName: true, replaceExisting: renewPreview);
        if (updated == null)
        {
            return false;
        }

        // The entry's own creation date wins, and dateCreated fills in only when the entry has
        // none.
        updated.DateCreated = string.IsNullOrEmpty(family.DateCreated) ? dateCreated : family.DateCreated;
        updated.XMLVersion = family.XMLVersion;
        updated.RootFolder = family.RootFolder;
        updated.ParentFolderName = family.ParentFolderName;
        updated.FolderName = family.FolderName;
        // The caller's reference now points at the new object, and the old object is no longer
        // referenced here.
        family = updated;
        return true;
    }

    /// <summary>
    /// Reads the element types of a project or template file as system families, one entry per
    /// family name.
    /// </summary>
    public List<oFamily> ReadSystemFamilies(string path, string extraFilesDirectory, ref bool failed)
    {
        var families = new List<oFamily>();
        Document document = null;
        try
        {
            document = UIApp.Application.OpenDocumentFile(path);
            var dateModified = InputOutputUtilities.GetLastWriteTime(path).ToString("yyyy-MM-dd H:mm");

            // Types are grouped by family name, so "Generic - 200mm" and "Exterior" of family
            // "Basic Wall" become one entry with two types; category comes from the group's first
            // type, or -1 when it has none.
            foreach (var group in new FilteredElementCollector(document).WhereElementIsElementType()
                         .OfType<ElementType>().GroupBy(t => t.FamilyName))
            {
                var family = new oFamily
                {
                    FamilyName = group.Key,
                    Category = group.First().Category?.Name ?? string.Empty,
                    CategoryID = group.First().Category?.Id.Value ?? -1,
                    Path = path,
                    FilePath = path,
                    RootFolder = RootPath,
                    FolderName = Path.GetFileName(Path.GetDirectoryName(path)),
                    ParentFolderName = GetParentFolderName(path),
                    DateModified = dateModified,
                    SystemFamily = true,
                };
                foreach (var elementType in group)
                {
                    family.Types.Add(new oType { Name = elementType.Name, FamilyPath = path, Family = family });
                }
                families.Add(family);
            }
        }
        catch (Exception exception)
        {
            // Entries collected before the failure are still returned, so a failed read can yield
            // a partial list.
            failed = true;
            LoggingUtilities.WriteToLogFile(exception.Message, path);
        }
        finally
        {
            if (document != null && document.IsValidObject)
            {
                document.Close(false);
            }
        }
        return families;
    }

    /// <summary>
    /// Nothing to release: previews are written as they are made.
    /// </summary>
    public void DisposeThumCreator()
    {
    }

    /// <summary>
    /// Deletes the host's numbered backup copies of a family ("Door.0001.rfa" beside "Door.rfa").
    /// </summary>
    public static void DeleteBackupFiles(string familyPath)
    {
        try
        {
            var directory = Path.GetDirectoryName(familyPath);
            var name = Path.GetFileNameWithoutExtension(familyPath);
            var extension = Path.GetExtension(familyPath);
            // For "Door.rfa" the pattern is "Door.*.rfa". The name check drops two extensions, so
            // "Door.0001.rfa" passes for family "Door", but "Door.Left.0001.rfa" gives "Door.Left"
            // and is skipped.
            foreach (var file in Directory.GetFiles(directory, name + ".*" + extension))
            {
                if (CommonFunctions.CommonFunctions.CheckIfFileIsBackupFile(file)
                    && Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(file)) == name)
                {
                    InputOutputUtilities.DeleteFile(file);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// The extension is appended to the full file name, so "Door.rfa" gets "Door.rfa.png", either
    /// beside the family or inside PngDwfxLocation.
    /// </summary>
    private string GetExtraFilePath(string familyPath, string extension)
    {
        var fileName = Path.GetFileName(familyPath) + extension;
        return string.IsNullOrEmpty(PngDwfxLocation)
            ? familyPath + extension
            : Path.Combine(PngDwfxLocation, fileName);
    }

    private string GetParentFolderName(string path)
    {
        var directory = Path.GetDirectoryName(path) ?? string.Empty;
        // With RootPath "C:\Lib\Families", a family in "C:\Lib\Families\Doors\Interior" gives
        // "Families\Doors\Interior", and one directly in the root gives "Families". Outside the
        // root, only the last folder name is returned.
        if (!string.IsNullOrEmpty(RootPath) && directory.StartsWith(RootPath, StringComparison.OrdinalIgnoreCase))
        {
            var relative = directory.Substring(RootPath.Length).Trim('\\', '/');
            var rootName = Path.GetFileName(RootPath.TrimEnd('\\', '/'));
            return string.IsNullOrEmpty(relative) ? rootName : Path.Combine(rootName, relative);
        }
        return Path.GetFileName(directory);
    }

    private static void SaveBlankPreview(string pngPath)
    {
        try
        {
            var directory = Path.GetDirectoryName(pngPath);
            if (!string.IsNullOrEmpty(directory))
            {
                // The target folder is created first, because PngDwfxLocation may point at a
                // folder that does not exist yet.
                Directory.CreateDirectory(directory);
            }
            File.WriteAllBytes(pngPath, Convert.FromBase64String(BlankPreviewPng));
        }
        catch (Exception exception)
        {
            // Write errors are only logged, so the entry keeps its PNGPath even when no file was
            // written.
            LoggingUtilities.WriteToLogFile(exception.Message, pngPath);
        }
    }
}
