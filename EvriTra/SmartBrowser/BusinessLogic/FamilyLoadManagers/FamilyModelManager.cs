/*
 * Loads library families into the Revit document held by a DocumentContainer and then asks Revit
 * to start placing a loaded type. Families can go in whole, as single family types, or as system
 * types and drafting views copied out of a source project file. Every public entry point first
 * checks each family with ValidateFamily. System families are then routed by category id to
 * LoadSystemView or LoadSystemElement, and other families go to LoadFamily or LoadFamilyType.
 * Remote files are downloaded to a local path, and that copy is deleted after use whenever the
 * local path differs from the original one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.DAL.FamilyManagers;
using EvriTra.Utilities.WebUtils;
using EvriTra.ElementExtentions;
using EvriTra.ElementExtentions.FamilyLoaderOptions;
using EvriTra.ElementUtils.ExtensionMethods;
using EvriTra.ElementUtils;
using EvriTra.ElementUtils.CopyUtils;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Utilities;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.Applications;
using EvriTra.SmartBrowser.Mui;

namespace EvriTra.SmartBrowser.BusinessLogic.FamilyLoadManagers;
public class FamilyModelManager : IFamilyManager
{
    /// <summary>
    /// Supplies the target document (Doc), the active UI document and the UI application that the
    /// loaders work against.
    /// </summary>
    DocumentContainer _docH;
    /// <summary>
    /// Called by LoadFamily with the active UI document and the loaded Family. The shorter
    /// constructor passes an empty delegate, so callers who don't care need not supply one.
    /// </summary>
    Action<UIDocument, Family> _onFamilyLoaded;
    /// <summary>
    /// Shows the error dialogs for missing files, failed loads and placement failures.
    /// </summary>
    IMessageDialogService _messenger;

    public FamilyModelManager(DocumentContainer docH, IMessageDialogService messenger) : this(docH, messenger, delegate (UIDocument d, Family f) { }) { }
    public FamilyModelManager(DocumentContainer docH, IMessageDialogService messenger, Action<UIDocument, Family> onFamilyLoaded)
    {
        _docH = docH;
        _messenger = messenger;
        _onFamilyLoaded = onFamilyLoaded;
    }

    /// <summary>
    /// Loads one family. showMessage is left at its default of true, so a failed whole-family load
    /// is reported by dialog rather than only logged.
    /// </summary>
    public void Load(oFamily family)
    {
        if (ValidateFamily(family))
        {
            if (family.SystemFamily)
            {
                // Category id -2000279 is sent to the drafting-view copier; any other system
                // category goes to the type copier.
                if (family.CategoryID.Equals(-2000279)) LoadSystemView(family);
                else LoadSystemElement(family);
            }
            else LoadFamily(family);
        }
    }

    /// <summary>
    /// Loads a batch without placing anything for loadable families. Distinct relies on oFamily
    /// equality, so duplicates are dropped only if that type defines it. The first exception ends
    /// the whole loop and is shown as a dialog.
    /// </summary>
    public void Load(IEnumerable<oFamily> families)
    {
        try
        {
            foreach (oFamily f in families.Distinct())
            {
                if (ValidateFamily(f))
                {
                    if (f.SystemFamily)
                    {
                        if (f.CategoryID.Equals(-2000279)) LoadSystemView(f);
                        else LoadSystemElement(f);
                    }
                    else if (!LoadFamily(f, false))
                    {
                        foreach (oType t in f.Types) LoadFamilyType(f, t, false);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _messenger.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), ex.Message, MessageDialogResult.Error);
        }
    }
    public void Load(LoadFamiliesArgs loadFamiliesArgs)
    {
        try
        {
            // If even one family is a system family, the whole list goes to the batch overload
            // instead. In that case the Type from the arguments is never posted for placement.
            if (loadFamiliesArgs.Families.Any(f => f.SystemFamily))
            {
                Load(loadFamiliesArgs.Families);
                return;
            }

            // One transaction covers every family in the list, so a thrown exception rolls back
            // all of them together.
            using (Transaction transFile = new Transaction(_docH.Doc))
            {
                transFile.Start("main");
                try
                {
                    // The filter itself performs the whole-family load, and it runs as a side
                    // effect during ToList. A valid family goes on to the per-type step only if it
                    // is already loaded by name or if LoadOverwriteCloudFamily returns false. A
                    // family that loads cleanly here is skipped by ForEach.
                    loadFamiliesArgs.Families
                        .Distinct()
                        .Where(w => ValidateFamily(w) 
                        && (CollectorUtils.IsFamilyLoaded(_docH.Doc, w.FamilyName) 
                        || !FamilyLoaderUtilities.LoadOverwriteCloudFamily(_docH.Doc, w.Path, out Family loadedFamily)))
                        .ToList()
                        .ForEach(f =>
                        {
                            var url = f?.Path;
                            string localRfaPath = url;
                            string familyFilePath = string.Empty;
                            // DownloadFamilyFiles may replace localRfaPath with a downloaded copy
                            // and fill familyFilePath. The later comparison with url decides
                            // whether those files are deleted.
                            FamilyUtility.DownloadFamilyFiles(url, ref localRfaPath, ref familyFilePath);

                            // Select is deferred, so the names are recomputed from the returned
                            // collection on each Contains call below.
                            var familySymbolNames = CollectorUtils.GetFamilySymbols(_docH.Doc, f.FamilyName)
                            .Select(s => s.Name);

                            //LoadFamilySymbol will not load FamilySymbol once family was placed in the project
                            try
                            {
                                // Only types whose names are not yet in the document are loaded.
                                // The empty catch lets the other families carry on, but one
                                // failing type skips the rest of that family's types.
                                f.Types
                                .Where(w => !familySymbolNames.Contains(w.Name))
                                .ToList()
                                .ForEach(t =>
                                {
                                    FamilySymbol fs = null;
                                    DocumentUtils.LoadFamilySymbol(_docH.Doc, localRfaPath, t.Name, new GeneralFamilyLoadOptions().SetOverwriteParameterValues(true, true, true, true), out fs);
                                });
                            }
                            catch { }
                            if (localRfaPath != url)
                            {
                                InputOutputUtilities.DeleteFile(localRfaPath);
                                InputOutputUtilities.DeleteFile(familyFilePath);
                            }
                        });
                }
                catch (Exception ex)
                {
                    transFile.RollBack();
                    LoggingUtilities.WriteToLogFile(ex.Message);
                }
                // Commit runs only when the catch branch has not rolled back. This line therefore
                // depends on the transaction's status at that point.
                if (transFile.GetStatus() == TransactionStatus.Started) transFile.Commit();
            }
            // For a single family, the type to place comes from the arguments. Otherwise it is the
            // first type of the first family. The lookup passes that family's name and no
            // category, so the symbol and family names narrow the search.
            string typeName = loadFamiliesArgs.Families.Count() == 1
                ? loadFamiliesArgs.Type?.Name
                : loadFamiliesArgs.Families.FirstOrDefault().Types.FirstOrDefault()?.Name;
            // The lookup runs against the active UI document's Document, not _docH.Doc.
            FamilySymbol firstFs = CollectorUtils.GetFamilySymbolBySymbolNameFamilyNameAndCategory(_docH.ActiveUiDocument.Document, typeName, loadFamiliesArgs.Families.FirstOrDefault()?.FamilyName ?? "", null);
            // If no matching symbol is found, placement is skipped and no message is shown.
            if (firstFs is null) return;
            firstFs.PostRequestForElementTypePlacement(_docH.ActiveUiDocument);
        }   
        catch (Exception ex)
        {
            _messenger.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), ex.Message, MessageDialogResult.Error);
        }
    }
    /// <summary>
    /// For each entry, the whole family is tried first, and the listed types are loaded one by one
    /// only when that returns false. System families get no special routing here.
    /// </summary>
    public void LoadFamiliesOrTypes(List<LoadTypesArgs> typesArgs)
    {
        try
        {
            foreach (LoadTypesArgs args in typesArgs)
            {
                if (ValidateFamily(args.F) && !LoadFamily(args.F, false))
                {
                    foreach (oType t in args.T)
                    {
                        // Placement is allowed only for the last type of the last entry. IndexOf
                        // returns the first equal match, so if one type appears at positions 0 and
                        // 2 of three, both calls see index 0 and neither is placed.
                        bool allowPlace = typesArgs.IndexOf(args) == typesArgs.Count - 1
                                          && (args.T.IndexOf(t) == args.T.Count - 1);
                        LoadFamilyType(args.F, t, allowPlace);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _messenger.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), ex.Message, MessageDialogResult.Error);
        }
    }

    /// <summary>
    /// A blank or null type name stops the load. A system family ignores the type and copies by
    /// family name.
    /// </summary>
    public void LoadType(oFamily family, oType familyType)
    {
        if (ValidateFamily(family) && ValidateFamilyType(familyType))
        {
            if (family.SystemFamily)
            {
                if (family.CategoryID.Equals(-2000279)) LoadSystemView(family);
                else LoadSystemElement(family);
            }
            else LoadFamilyType(family, familyType);
        }
    }

    /// <summary>
    /// Loads family and subsequent family types.
    /// </summary>
    public void LoadTypes(oFamily family, List<oType> types)
    {
        // For a system family, Take(1) makes the copy run once, whatever the number of types. An
        // empty types list means nothing runs, even for a system family.
        if (ValidateFamily(family))
        {
            foreach (oType t in family.SystemFamily ? types.Take(1) : types)
            {
                if (family.SystemFamily)
                {
                    if (family.CategoryID.Equals(-2000279)) LoadSystemView(family);
                    else LoadSystemElement(family);
                }
                else LoadFamilyType(family, t, types.IndexOf(t) == types.Count - 1);
            }
        }
    }
    /// <summary>
    /// The same per-type loading as above, across several families. Placement is allowed only for
    /// the last type of the last entry, and every exception is swallowed with no dialog or log.
    /// </summary>
    public void LoadTypes(List<LoadTypesArgs> typesArgs)
    {
        try
        {
            foreach (LoadTypesArgs args in typesArgs)
            {
                if (ValidateFamily(args.F))
                {
                    foreach (oType t in args.F.SystemFamily ? args.T.Take(1) : args.T)
                    {
                        if (args.F.SystemFamily)
                        {
                            if (args.F.CategoryID.Equals(-2000279)) LoadSystemView(args.F);
                            else LoadSystemElement(args.F);
                        }
                        else
                        {
                            bool allowPlace = typesArgs.IndexOf(args) == typesArgs.Count - 1
                                          && (args.T.IndexOf(t) == args.T.Count - 1);
                            LoadFamilyType(args.F, t, allowPlace);
                        }
                    }
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// Opens the family file as its own document in the UI and activates it, without loading it
    /// into the current project.
    /// </summary>
    public void Open(oFamily family)
    {
        if (ValidateFamily(family))
        {
            string url = family.Path;
            DocumentUtils.OpenAndActivateDocument(_docH.UiApp, url);
        }
    }


    #region Private Members

    /// <summary>
    /// Returns the flag from LoadOverwriteCloudFamily. An exception rolls the transaction back and
    /// returns false.
    /// </summary>
    bool LoadFamily(oFamily family, bool showMessage = true)
    {
        bool IsSuccess = false;
        var url = family.Path;
        Family loadedFamily;
        using (Transaction transFile = new Transaction(_docH.Doc))
        {
            transFile.Start("main");
            try
            {
                IsSuccess = FamilyLoaderUtilities.LoadOverwriteCloudFamily(_docH.Doc, url, out loadedFamily);
            }
            catch (Exception ex)
            {
                transFile.RollBack();
                // showMessage chooses between a dialog for the user and a log entry only.
                if (showMessage) _messenger.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), string.Format(SmartBrowserMui.GetString("messageFailedToLoadFamily", "Failed to load family: {0}."), family.FamilyName), MessageDialogResult.Error);
                else LoggingUtilities.WriteToLogFile(ex.Message);
                return IsSuccess;
            }
            transFile.Commit();
        }
        // loadedFamily is checked only after commit. A null result is reported as a possible
        // already-loaded family, and the callback runs only when a Family came back.
        if (loadedFamily is null)
        {
            string msg = "Failed to load family: " + family.FamilyName + ".\nFamily might be already loaded.";
            if (showMessage) _messenger.ShowOkApplyToAllDialog(ConfigAppDomain.GetComponentDisplayName(), msg, MessageDialogResult.Error, "LoadFamily", 332);
            else LoggingUtilities.WriteToLogFile(msg);
            return IsSuccess;
        }
        _onFamilyLoaded(_docH.ActiveUiDocument, loadedFamily);
        return IsSuccess;
    }
    
    /// <summary>
    /// Loads family symbol, activates it and asks for placement
    /// </summary>
    void LoadFamilyType(oFamily family, oType familyType, bool allowPlace = true)
    {
        // fs stays null unless the load or the fallback search finds a symbol, and placement
        // depends on that.
        FamilySymbol fs = null;
        // The transaction is not wrapped in using. Its status must still be readable at the
        // logging step before it is disposed.
        Transaction transFile = new Transaction(_docH.Doc);
        transFile.Start(ConfigAppDomain.GetComponentDisplayName());
        var url = family?.Path;
        string localRfaPath = url;
        string familyFilePath = string.Empty;
        try
        {
            bool IsSuccess = false;
            FamilyUtility.DownloadFamilyFiles(url, ref localRfaPath, ref familyFilePath);
            // The commit happens only when LoadFamilySymbol reports success while the transaction
            // is still started.
            if (DocumentUtils.LoadFamilySymbol(_docH.Doc, localRfaPath, familyType.Name, new SBFamilyLoadOptionsOvewrite(), out fs))
            {
                if (transFile != null && transFile.GetStatus() == TransactionStatus.Started)
                {
                    transFile.Commit();
                    IsSuccess = true;
                }
            }
            //LoadFamilySymbol will not return FamilySymbol if family is already loaded into the project
            if (!IsSuccess)
            {
                // This is a fallback search over every FamilySymbol in the document. It first
                // matches on the trimmed type name, then takes the first one whose trimmed family
                // name matches, so " Door A " matches "Door A". Any error here is ignored.
                try
                {
                    FilteredElementCollector fec = new FilteredElementCollector(_docH.Doc).OfClass(typeof(FamilySymbol));
                    var types = fec.Where(element => element.Name.Trim().Equals(familyType.Name.Trim()))?.ToList();
                    if (types != null)
                    {
                        foreach (Element t in types)
                        {
                            if (t is FamilySymbol fsymbol && fsymbol.Family.Name.Trim().Equals(family.FamilyName.Trim()))
                            {
                                fs = fsymbol;
                                IsSuccess = true;
                                break;
                            }
                        }
                    }
                    if (fec != null) fec.Dispose();
                }
                catch { }
            }            
            // If the load did not commit, the still-started transaction is rolled back before
            // disposal.
            if (transFile?.GetStatus() == TransactionStatus.Started) transFile.RollBack();
        }
        catch
        {
            if (transFile?.GetStatus() == TransactionStatus.Started) transFile.RollBack();
        }
        // A log entry is written only for a committed load. A type found by the fallback search is
        // therefore placed but not logged.
        if (StartUp.OnFamilyLoadWriteToLog && (transFile?.GetStatus() == TransactionStatus.Committed)) LoggingUtilities.WriteEntryOfLoadedFamily(family.FamilyName + Environment.NewLine);
        try { if (transFile != null) transFile.Dispose(); } catch { }
        // Placement needs allowPlace and a symbol from either path. If posting throws, the user
        // gets a dialog saying the element cannot be placed by mouse.
        if (allowPlace && fs is not null)
        {
            if (_docH?.ActiveUiDocument is not null)
            {
                try 
                { 
                    _docH.ActiveUiDocument.PostRequestForElementTypePlacement(fs);
                }
                catch { _messenger.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("messageElementCannotBePlacedByMouse", ""), MessageDialogResult.Error); }
            }
        }
        try
        {
            // The downloaded copies are deleted only when the path was changed by the download.
            // Errors during deletion are ignored.
            if (localRfaPath != url)
            {
                InputOutputUtilities.DeleteFile(localRfaPath);
                InputOutputUtilities.DeleteFile(familyFilePath);
            }
        }
        catch { }
    }
    /// <summary>
    /// Path resolution: an existing local file is used as it is, and a valid URL is downloaded to
    /// the temp folder under its last URL segment. Anything else, or a failed download, returns
    /// silently.
    /// </summary>
    void LoadSystemElement(oFamily family)
    {
        try
        {
            string localRfaPath = family.Path;
            if (!InputOutputUtilities.FileExists(family.Path))
            {
                if (URLUtils.IsValidURL(family.Path))
                {
                    //1) Download file to temp
                    string fileName = URLUtils.LastPart(family.Path);
                    localRfaPath = InputOutputUtilities.GetTempPath() + fileName;
                    if (!URLUtils.DownloadFile(family.Path, localRfaPath)) return;
                }
                else return;
            }

            // These classes limit both the existing-element check and the source search to wall,
            // floor, roof, ceiling, stairs and railing types and drafting views.
            List<Type> categories = new()
            {
                typeof(WallType), typeof(FloorType), typeof(RoofType), typeof(CeilingType), typeof(StairsType), typeof(RailingType), typeof(ViewDrafting)
            };
            ICollection<ElementId> copiedElements = new List<ElementId>(); ;
            Document doc = _docH.UiApp.ActiveUIDocument.Document;
            // If an element of these classes already has the exact family name, nothing is copied
            // and that element is used for placement.
            copiedElements = new FilteredElementCollector(doc).WherePasses(new ElementMulticlassFilter(categories)).Cast<Element>().Where(x => x.Name == family.FamilyName).Select(x => x.Id).ToList();
            if (copiedElements == null || copiedElements.Count() == 0)
            {
                using (Transaction trans = new Transaction(doc))
                {
                    trans.Start(SmartBrowserMui.GetString("transLoadSystemElement", "Load system element"));
                    try
                    {
                        // Opens the source project, duplicates the elements whose names match into
                        // the active document, and closes the source without saving. Any exception
                        // rolls back the copy.
                        Document systemDoc = _docH.UiApp.Application.OpenDocumentFile(localRfaPath);
                        Document currentDoc = _docH.UiApp.ActiveUIDocument.Document;
                        var systemElementIds = new FilteredElementCollector(systemDoc).WherePasses(new ElementMulticlassFilter(categories)).Cast<Element>().Where(x => x.Name == family.FamilyName).Select(x => x.Id).ToList();
                        copiedElements = TransfferBetweenProjects.DuplicateElementsAcrossDocuments(systemDoc, systemElementIds, currentDoc);
                        systemDoc.Close(false);
                        trans.Commit();
                    }
                    catch { trans.RollBack(); }
                }
            }
            // Only the first id is used. A drafting view is not an ElementType, so the cast gives
            // null and nothing is placed.
            ElementType newElType = doc.GetElement(copiedElements.FirstOrDefault()) as ElementType;
            if (newElType != null) _docH.ActiveUiDocument.PostRequestForElementTypePlacement(newElType);
            if (localRfaPath != family.Path && InputOutputUtilities.FileExists(localRfaPath))
            {
                InputOutputUtilities.DeleteFile(localRfaPath);
            }
        }
        catch (Exception ex)
        {
            // Failures are logged only, with no dialog.
            LoggingUtilities.WriteToLogFile(ex);
        }
    }

    /// <summary>
    /// Resolves the path the same way as LoadSystemElement, then copies drafting views named
    /// exactly as FamilyName from the source file into _docH.Doc. No transaction is opened in this
    /// method.
    /// </summary>
    void LoadSystemView(oFamily family)
    {
        try
        {
            string localRfaPath = family.Path;
            if (!InputOutputUtilities.FileExists(family.Path))
            {
                if (URLUtils.IsValidURL(family.Path))
                {
                    //1) Download file to temp
                    string fileName = URLUtils.LastPart(family.Path);
                    localRfaPath = InputOutputUtilities.GetTempPath() + fileName;
                    if (!URLUtils.DownloadFile(family.Path, localRfaPath)) return;
                }
                else return;
            }
            Document systemDoc = _docH.UiApp.Application.OpenDocumentFile(localRfaPath);
            List<Type> categories = new()
            {
                typeof(ViewDrafting)
            };
            var systemElementIds = new FilteredElementCollector(systemDoc).WherePasses(new ElementMulticlassFilter(categories)).Cast<ViewDrafting>().Where(x => x.Name == family.FamilyName);
            // systemElementIds is a lazy query, so the source document must stay open until
            // DuplicateDraftingViews has enumerated it.
            CopyElementUtils.DuplicateDraftingViews(systemDoc, systemElementIds, _docH.Doc);
            systemDoc.Close(false);
            if (localRfaPath != family.Path && InputOutputUtilities.FileExists(localRfaPath))
            {
                InputOutputUtilities.DeleteFile(localRfaPath);
            }
        }
        catch(Exception ex)
        {
            LoggingUtilities.WriteToLogFile(ex);
        }
    }

    /// <summary>
    /// Accepts a path that exists either as a local file or at a URL. Otherwise it shows a dialog
    /// and returns false, so in a batch each invalid family gets its own dialog.
    /// </summary>
    bool ValidateFamily(oFamily model)
    {
        if (InputOutputUtilities.FileExists(model.Path) || URLUtils.FileExists(model.Path)) return true;
        _messenger.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), SmartBrowserMui.GetString("messageFileDoesntExistAnymore", "Family file doesn't exist anymore."), MessageDialogResult.Error);
        return false;
    }
    /// <summary>
    /// A null type or a null, empty or whitespace name all fail.
    /// </summary>
    bool ValidateFamilyType(oType model) => !string.IsNullOrWhiteSpace(model?.Name);

    #endregion
}
