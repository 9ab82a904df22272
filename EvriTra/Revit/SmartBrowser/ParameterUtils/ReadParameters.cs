/*
 * Builds or extends an XML catalogue of Revit family files. Each .rfa path not already in the
 * catalogue is opened in Revit, and its category, units, host type, version, preview image and
 * per-type parameter values are read into a family record. The records are serialized to a
 * catalogue file whose path is resolved at the start. A progress window with a cancel button is
 * polled between Revit operations; on cancel, the records gathered so far are saved before
 * returning. The catalogue is also saved at regular checkpoints, and a template family copy on
 * disk serves as host for files whose types are read through an edited copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    /// <summary>
    /// The single method CollectDataParameters does the whole scan in one pass; the two fields
    /// carry the catalogue path and the export setting into it.
    /// </summary>
    public class ReadParameters
    {
        /// <summary>
        /// Filled through ref by GetXMLFilePathWithPermissionCheck at the start of each scan. The
        /// same path is read when extending an existing catalogue and written at every checkpoint,
        /// cancel and final save.
        /// </summary>
        private string? XMLFilePath = string.Empty;

        /// <summary>
        /// When true, each newly read family is also exported through ExportDWFXFileForFamily,
        /// which receives the open family document and its running transaction; set it before
        /// starting the scan.
        /// </summary>
        public bool exportDwfx = false;

        /// <summary>
        /// Method to create the XML file with all the information of the RFA Files found in the selected source folder
        /// </summary>
        public void CollectDataParameters(HashSet<string> RfaFilePaths, string rootFolder, string rootPath, UIApplication _uiApp, bool newXml)
        {
            int z = 0;
            // Nothing is done when no UI application is passed: no path is resolved, no file is
            // touched and no message is shown.
            if (_uiApp != null)
            {
                // Must run first, because the optional load of the existing catalogue and every
                // later save use XMLFilePath.
                CommonFunctions.CommonFunctions.GetXMLFilePathWithPermissionCheck(ref XMLFilePath);

                // The handler stays attached while families are opened. Each return path detaches
                // it by removing a new delegate for the same static method, which compares equal
                // to the one added here.
                _uiApp.DialogBoxShowing += new EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs>(DialogWindowsManager.Application_DialogBoxShowing);
                // One 128 by 128 thumbnail creator is reused for every file and disposed once
                // after the scan.
                ThumbnailCreator.ThumbnailCreator pngCreator = new ThumbnailCreator.ThumbnailCreator(128, 128);

                // Overwrites any earlier template copy. The host-document branch deletes the copy
                // after each use and copies it again when it is missing.
                System.IO.File.Copy(SBGlobalConstants.FilePath_RfaTemplate, SBGlobalConstants.fullPathTemplateToCopy, true);

                // Read the families of the XML File configuration to update the values with the new info
                EvriTra.SmartBrowser.Models.FamilyLibrary.Families Families = new EvriTra.SmartBrowser.Models.FamilyLibrary.Families();
                // A second, independent load of the same catalogue. Only this one decides which
                // paths are already catalogued, while Families receives the new records, so
                // matches are checked against the catalogue as it stood before this scan.
                EvriTra.SmartBrowser.Models.FamilyLibrary.Families previousFamilyData = new EvriTra.SmartBrowser.Models.FamilyLibrary.Families();
                // With newXml true the existing catalogue is not loaded and Families starts empty,
                // so the saved file ends up holding only this scan's records.
                if (!newXml)
                {
                    Families = XMLDataClases.FamiliesUtils.OpenFamiliesLibraryFromPath(XMLFilePath, false);
                    previousFamilyData = XMLDataClases.FamiliesUtils.OpenFamiliesLibraryFromPath(XMLFilePath, false);
                }
                // When loading gave null, a fresh empty list lets the scan go on and add to it.
                if (Families == null)
                {
                    Families = new EvriTra.SmartBrowser.Models.FamilyLibrary.Families();
                    Families.Family = new List<EvriTra.SmartBrowser.Models.FamilyLibrary.oFamily>();
                }

                Autodesk.Revit.ApplicationServices.Application app = _uiApp.Application;

                // Read the families
                EvriTra.SmartBrowser.Models.FamilyLibrary.oFamily currentFamily;

                // sub_n is the index after which the catalogue is next saved, and step is the
                // distance between saves. For 250 paths, saves fall after indices 100, 200 and 249
                // when those files are added. For 40 paths, both become 40 and the clamp inside
                // the loop lowers sub_n to 39, so the only mid-scan save follows the last file.
                int n = RfaFilePaths.Count;
                int sub_n = 100;
                int step = 100;
                if (n < sub_n) { sub_n = n; step = n; }

                // n_ok counts added families but is overwritten with the path count before the
                // closing message. n_fails starts at the path count and drops by one for each path
                // already catalogued and each failed file; the message shows what remains of it.
                int n_ok = 0;
                int n_fails = RfaFilePaths.Count;

                // WasTerminatedByUser is checked at the top of each iteration, after a failure and
                // after each addition, so a cancel takes effect between Revit operations rather
                // than during one.
                ProgressBar.Progress.Show(Ac.Mui.Localization.GetString("messageReadingData"), true, false);

                ProgressBar.Progress.ProgressMargue();
                ProgressBar.Progress.ShowCancelButton();


                for (z = 0; z < n; z++)
                {
                    // Cancel before a file is opened saves the records gathered so far. The list
                    // is only written when it is not empty, so an earlier catalogue file is never
                    // replaced by an empty one.
                    if (ProgressBar.Progress.WasTerminatedByUser)
                    {
                        if (ProgressBar.Progress.IsShown) { ProgressBar.Progress.Hide(true); }
                        _uiApp.DialogBoxShowing -= new EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs>(DialogWindowsManager.Application_DialogBoxShowing);

                        try
                        {
                            if (Families != null && Families.Family != null && Families.Family.Count > 0) Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(Families, XMLFilePath);
                        }
                        catch (Exception ex)
                        {
                            // Logging sits in its own try, so a logging error cannot escape the
                            // cancel path.
                            try { LoggerUtilities.LoggingUtilities.WriteToLogFile("Finished Reading RFA Files, serialization error" + "\r\n" + ex.Message, string.Empty, Families.Family.Count()); } catch { }
                        }
                        return;
                    }

                    bool addNewElement = true;
                    // A path is skipped when the pre-scan catalogue has a record whose Path is
                    // exactly the same string (ordinal, case-sensitive Equals). It lowers n_fails
                    // just as a failure does.
                    if (previousFamilyData != null && previousFamilyData.Family.Count > 0)
                    {
                        // ElementAt walks the set from its start on each call. The index stays
                        // tied to one path because the set is not modified during the loop.
                        var matchingFamilies = previousFamilyData.Family.Where(fam => fam.Path.Equals(RfaFilePaths.ElementAt(z).ToString()));
                        if (matchingFamilies != null && matchingFamilies.Count() > 0)
                        {
                            addNewElement = false;
                            n_fails = n_fails - 1;
                        }
                    }
                    else
                    {
                        addNewElement = true;
                    }
                    if (addNewElement)
                    {
                        // Recomputes the next checkpoint when the planned index was skipped or
                        // failed. Example with step 100: index 100 is skipped, then index 101 is
                        // added; 101 > 100 sets sub_n to 201, so the next save follows index 201.
                        if (z > sub_n)
                        {
                            sub_n = z;
                            sub_n = sub_n + step;
                        }
                        // The clamp to the last index makes the final added file a checkpoint.
                        if (sub_n > n - 1)
                            sub_n = n - 1;

                        // Documents and transactions are declared outside the try, so both catch
                        // blocks can roll back, dispose and close whatever was opened before the
                        // failure.
                        Autodesk.Revit.DB.Document familyDoc = null;
                        Document newFamilyDoc = null;
                        Document imported_family_doc = null;
                        Autodesk.Revit.DB.Transaction tr1 = null;
                        Autodesk.Revit.DB.Transaction tr2 = null;

                        try
                        {
                            string pathActualRFAFile = RfaFilePaths.ElementAt(z).ToString();
                            // Shows the one-based position over the total, including skipped
                            // paths, then the full path, e.g. 3/250 followed by the path.
                            ProgressBar.Progress.SetComment((z + 1).ToString() + "/" + n.ToString() + " " + pathActualRFAFile);

                            // Paths are split only on backslashes. rootIndex is the first folder
                            // segment equal to rootFolder; when none matches, it ends at the
                            // file-name segment. For C:\Lib\Doors\Wood\A.rfa with rootFolder Lib,
                            // rootIndex is 1, folderName is Wood and newFamilyName is A.
                            string[] path = pathActualRFAFile.Split('\\');

                            int rootIndex = 0;
                            for (rootIndex = 0; rootIndex < path.Length - 1; rootIndex++)
                            {
                                if (path[rootIndex].Equals(rootFolder)) { break; }
                            }

                            string fileName = path[path.Length - 1];
                            string folderName = path[path.Length - 2];

                            // Replace removes every case-sensitive occurrence. A file named with
                            // an upper-case extension keeps it, and folderPath loses the file name
                            // wherever it appears in the full path.
                            string newFamilyName = fileName.Replace(".rfa", string.Empty);
                            string folderPath = RfaFilePaths.ElementAt(z).ToString().Replace(fileName, string.Empty);

                            // The preview image sits beside the family with .png appended, e.g.
                            // A.rfa.png.
                            string pngFilePath = RfaFilePaths.ElementAt(z).ToString() + ".png";

                            currentFamily = new EvriTra.SmartBrowser.Models.FamilyLibrary.oFamily();

                            bool file_png_ok = false;


                            string old_version = string.Empty;


                            // Tries to take the preview stored inside the file and returns the
                            // saved-in version text through ref. The boolean result is handed to
                            // the thumbnail creator call below.
                            file_png_ok = CommonFunctions.CommonFunctions.CreatePngFromOleStorage(pathActualRFAFile, pngFilePath, file_png_ok, ref old_version, false);


                            // Version text that is empty or does not start with "20" is replaced
                            // by the four-digit year of the file's last write time. This makes the
                            // check that follows always true.
                            if (string.IsNullOrEmpty(old_version) || !old_version.StartsWith("20"))
                            {
                                DateTime d = Utilities.InputOutputUtilities.GetLastWriteTime(pathActualRFAFile);
                                old_version = d.Year.ToString();
                            }

                            if (!string.IsNullOrEmpty(old_version)) { currentFamily.Version = old_version; }

                            // The record count before this family is added; it is passed to the
                            // thumbnail and DWFX helpers.
                            int numberFamilies = Families.Family.Count();

                            // Receives the shared creator, the same target path and whether the
                            // embedded-preview attempt succeeded.
                            CommonFunctions.CommonFunctions.CreatePngWithThumbnailCreator(pngCreator, pathActualRFAFile, pngFilePath, file_png_ok, numberFamilies, false);

                            currentFamily.PNGPath = pngFilePath;

                            // Failures from here on, while opening, reading or exporting, land in
                            // the outer catch, which logs, counts and closes what was opened.
                            familyDoc = _uiApp.Application.OpenDocumentFile(RfaFilePaths.ElementAt(z).ToString());

                            // tr1 uses FailureManager as its failures preprocessor and clears
                            // failures on rollback. It stays open while the family is read and
                            // during the optional DWFX export, which receives it.
                            tr1 = new Transaction(familyDoc);
                            FailureHandlingOptions failureOptions = tr1.GetFailureHandlingOptions();
                            failureOptions.SetFailuresPreprocessor(new FailuresHandling.FailureManager());
                            failureOptions.SetClearAfterRollback(true);
                            tr1.SetFailureHandlingOptions(failureOptions);

                            tr1.Start(Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
                            currentFamily.Types = new List<EvriTra.SmartBrowser.Models.FamilyLibrary.oType>();

                            currentFamily.Category = familyDoc.OwnerFamily.FamilyCategory.Name;

                            currentFamily.FamilyName = newFamilyName;
                            currentFamily.FolderName = folderName;
                            currentFamily.RootFolder = rootPath;
                            // The display unit system enum is stored by its name.
                            currentFamily.UnitType = familyDoc.DisplayUnitSystem.ToString();

                            // ParentFolderName runs from rootFolder down to the file's own folder,
                            // joined with backslashes and without a leading one, appended to what
                            // a new oFamily holds. For the example above it becomes
                            // Lib\Doors\Wood. When rootFolder is not in the path, the loop does
                            // not run.
                            for (int sf = rootIndex; sf <= path.Length - 2; sf++)
                            {
                                // If It Is In The Folder it Does Not Create Link With "\\"
                                if (sf == rootIndex)
                                {
                                    currentFamily.ParentFolderName = currentFamily.ParentFolderName + path[sf];
                                }
                                else if (sf == path.Length - 2)
                                {
                                    currentFamily.ParentFolderName = currentFamily.ParentFolderName + "\\" + path[sf];
                                }
                                else
                                {
                                    currentFamily.ParentFolderName = currentFamily.ParentFolderName + "\\" + path[sf];
                                }
                            }


                            FamilyManager manager = familyDoc.FamilyManager;
                            HostTypeManager.HostType fHost = HostTypeManager.GetFamilyHostType(familyDoc, manager, true);
                            // Stored as the host type enum name followed by the localized
                            // "messageBased" text.
                            currentFamily.HostType = fHost.ToString() + Ac.Mui.Localization.GetString("messageBased");

                            if (exportDwfx)
                                CommonFunctions.CommonFunctions.ExportDWFXFileForFamily(currentFamily, familyDoc, tr1, pathActualRFAFile, fileName, folderPath, numberFamilies, "");
                            currentFamily.DateModified = Utilities.InputOutputUtilities.GetLastWriteTime(RfaFilePaths.ElementAt(z)).ToString();
                            // Path keeps the exact string from the set, which is what later scans
                            // compare against to skip this file.
                            currentFamily.Path = RfaFilePaths.ElementAt(z).ToString(); // aqui se introduce el path de la familia EN EL MODELO LOCAL

                            FamilyTypeSet familytypeset = familyDoc.FamilyManager.Types;

                            // A .txt file with the family's name beside it switches to the other
                            // branch. That branch loads the family into the template copy and
                            // reads the types from the edited copy instead of the opened file.
                            string phantomFilePath = System.IO.Path.ChangeExtension(currentFamily.Path, ".txt");

                            // Direct branch: types and parameters are read from the opened family
                            // itself while tr1 is running.
                            if (!Utilities.InputOutputUtilities.FileExists(phantomFilePath))
                            {
                                foreach (FamilyType famType in familytypeset)
                                {
                                    bool addFamType = true;

                                    FamilyType currentFamType = (FamilyType)famType;
                                    // A blank-named type is dropped only when the family has more
                                    // than one type. A lone blank-named type is kept and takes the
                                    // family name.
                                    if (familytypeset.Size > 1 && string.IsNullOrEmpty(currentFamType.Name.Trim()))
                                    {
                                        addFamType = false;
                                    }
                                    if (addFamType)
                                    {
                                        EvriTra.SmartBrowser.Models.FamilyLibrary.oType newType = new EvriTra.SmartBrowser.Models.FamilyLibrary.oType();
                                        newType.Name = currentFamType.Name;
                                        if (string.IsNullOrEmpty(newType.Name.Trim())) newType.Name = currentFamily.FamilyName;
                                        newType.Parameters = new List<EvriTra.SmartBrowser.Models.FamilyLibrary.ParameterData>();

                                        // Walks every family parameter for the current type. The
                                        // value comes from GetParameterValueAsString for that
                                        // type. The fourth ParameterData argument is true exactly
                                        // for Double storage, and parameters with an empty
                                        // definition name are left out.
                                        System.Collections.IEnumerator i = familyDoc.FamilyManager.Parameters.GetEnumerator();
                                        while (i.MoveNext())
                                        {
                                            if (i.Current is FamilyParameter)
                                            {
                                                FamilyParameter familyParameter = i.Current as FamilyParameter;
                                                string value;
                                                bool isBuiltIn = false;
                                                bool isInstance;


                                                value = GetFamilyParameters.GetParameterValueAsString(familyDoc, currentFamType, familyParameter);
                                                if (familyParameter.StorageType == StorageType.Double)
                                                {
                                                    isBuiltIn = true;
                                                }
                                                isInstance = familyParameter.IsInstance;

                                                // The parameter named by chartReaderConfiguration
                                                // stays in the list, but its value is blanked.
                                                if (!string.IsNullOrEmpty(familyParameter.Definition.Name) && familyParameter.Definition.Name.Trim().Equals(Extentions.MEP.Global.GlobalDiffusersParameters.chartReaderConfiguration))
                                                {
                                                    value = String.Empty;
                                                }
                                                if (!string.IsNullOrEmpty(familyParameter.Definition.Name))
                                                {
                                                    newType.Parameters.Add(new EvriTra.SmartBrowser.Models.FamilyLibrary.ParameterData(familyParameter.Definition.Name, value, isInstance, isBuiltIn));
                                                }
                                            }
                                        }
                                        currentFamily.Types.Add(newType);
                                    }
                                }
                                // tr1 is committed only to end it, then the family closes without
                                // saving, so the source file on disk is left unchanged.
                                if (tr1 != null && tr1.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                {
                                    tr1.Commit();
                                }
                                familyDoc.Close(false);
                            }
                            else
                            {
                                // The source document is closed first; from here on, the family is
                                // read only through the template copy.
                                if (tr1 != null && tr1.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                {
                                    tr1.Commit();
                                }
                                familyDoc.Close(false);
                                try
                                {
                                    // si se ha eliminado el archivo temporal, lo creamos de nuevo
                                    if (!Utilities.InputOutputUtilities.FileExists(SBGlobalConstants.fullPathTemplateToCopy))
                                    {
                                        System.IO.File.Copy(SBGlobalConstants.FilePath_RfaTemplate, SBGlobalConstants.fullPathTemplateToCopy, true);
                                    }

                                    Autodesk.Revit.DB.Family fam2 = null;
                                    // The template copy is the host: LoadFamily runs inside tr2,
                                    // and the loaded Family is then opened with EditFamily. Revit
                                    // refuses EditFamily while the host has an open transaction,
                                    // so tr2 is committed before that call.
                                    newFamilyDoc = _uiApp.Application.OpenDocumentFile(SBGlobalConstants.fullPathTemplateToCopy);
                                    tr2 = new Transaction(newFamilyDoc);
                                    FailureHandlingOptions failureOptions2 = tr2.GetFailureHandlingOptions();
                                    failureOptions2.SetFailuresPreprocessor(new FailuresHandling.FailureManager());
                                    failureOptions2.SetClearAfterRollback(true);
                                    tr2.SetFailureHandlingOptions(failureOptions2);


                                    tr2.Start(Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName());
                                    newFamilyDoc.LoadFamily(currentFamily.Path, out fam2);
                                    tr2.Commit();
                                    imported_family_doc = newFamilyDoc.EditFamily(fam2);



                                    var fManager = imported_family_doc.FamilyManager;

                                    FamilyTypeSet familytypeset2 = imported_family_doc.FamilyManager.Types;

                                    // Same type and parameter rules as the direct branch, applied
                                    // to the edited copy instead of the source document.
                                    foreach (FamilyType famType2 in familytypeset2)
                                    {
                                        bool isInstance;

                                        bool addFamType = true;

                                        FamilyType currentFamType2 = (FamilyType)famType2;
                                        if (familytypeset2.Size > 1 && String.IsNullOrEmpty(currentFamType2.Name.Trim()))
                                        {
                                            addFamType = false;
                                        }

                                        if (addFamType)
                                        {
                                            EvriTra.SmartBrowser.Models.FamilyLibrary.oType newType = new EvriTra.SmartBrowser.Models.FamilyLibrary.oType();
                                            newType.Name = currentFamType2.Name;
                                            if (string.IsNullOrEmpty(newType.Name.Trim())) newType.Name = currentFamily.FamilyName;
                                            newType.Parameters = new List<EvriTra.SmartBrowser.Models.FamilyLibrary.ParameterData>();

                                            System.Collections.IEnumerator i = imported_family_doc.FamilyManager.Parameters.GetEnumerator();
                                            while (i.MoveNext())
                                            {
                                                if (i.Current is FamilyParameter)
                                                {
                                                    FamilyParameter familyParameter = i.Current as FamilyParameter;

                                                    string value = GetFamilyParameters.GetParameterValueAsString(imported_family_doc, currentFamType2, familyParameter);

                                                    bool isBuiltIn = false;

                                                    isInstance = familyParameter.IsInstance;

                                                    if (familyParameter.StorageType == StorageType.Double)
                                                    {
                                                        isBuiltIn = true;
                                                    }

                                                    if (!string.IsNullOrEmpty(familyParameter.Definition.Name) && familyParameter.Definition.Name.Trim().Equals(Extentions.MEP.Global.GlobalDiffusersParameters.chartReaderConfiguration))
                                                    {
                                                        value = String.Empty;
                                                    }

                                                    if (!string.IsNullOrEmpty(familyParameter.Definition.Name)) newType.Parameters.Add(new EvriTra.SmartBrowser.Models.FamilyLibrary.ParameterData(familyParameter.Definition.Name, value, isInstance, isBuiltIn));
                                                }

                                            }
                                            currentFamily.Types.Add(newType);
                                        }
                                    }

                                    if (tr2 != null && tr2.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                    {
                                        tr2.Commit();
                                    }

                                    // Both documents close without saving, and the template copy
                                    // is deleted, so the next file taking this branch copies it
                                    // again from FilePath_RfaTemplate.
                                    imported_family_doc.Close(false);
                                    newFamilyDoc.Close(false);

                                    if (Utilities.InputOutputUtilities.FileExists(SBGlobalConstants.fullPathTemplateToCopy))
                                    {
                                        Utilities.InputOutputUtilities.DeleteFile(SBGlobalConstants.fullPathTemplateToCopy);
                                    }
                                }
                                catch (Exception ex2)
                                {
                                    // A failure on the host route drops this family: it is logged,
                                    // counted and every opened transaction and document is
                                    // released. The loop then moves on, or, after a cancel, saves
                                    // the records so far, deletes the template copy and returns.
                                    try
                                    {
                                        LoggerUtilities.LoggingUtilities.WriteToLogFile(ex2.Message, RfaFilePaths.ElementAt(z).ToString(), Families.Family.Count());
                                    }
                                    catch { }

                                    n_fails -= 1;

                                    if (tr1 != null && tr1.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                    {
                                        tr1.RollBack();
                                    }

                                    // A null tr2 means the failure came before the host
                                    // transaction existed, so only the source document needs
                                    // closing. A Close on a document already closed is caught and
                                    // logged.
                                    if (tr1 != null && tr2 == null)
                                    {
                                        tr1.Dispose();
                                        try { familyDoc.Close(false); } catch (Exception ex) { try { LoggerUtilities.LoggingUtilities.WriteToLogFile(ex.Message, RfaFilePaths.ElementAt(z).ToString(), Families.Family.Count()); } catch { } }
                                    }

                                    if (tr2 != null && tr2.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                                    {
                                        tr2.RollBack();
                                    }

                                    // When tr2 exists, both the edited family and the template
                                    // copy document are closed. Either may be null or already
                                    // closed, which the surrounding try catches.
                                    if (tr2 != null)
                                    {
                                        tr2.Dispose();
                                        try { imported_family_doc.Close(false); } catch (Exception ex) { try { LoggerUtilities.LoggingUtilities.WriteToLogFile(ex.Message, RfaFilePaths.ElementAt(z).ToString(), Families.Family.Count()); } catch { } }
                                        try { newFamilyDoc.Close(false); } catch (Exception ex) { try { LoggerUtilities.LoggingUtilities.WriteToLogFile(ex.Message, RfaFilePaths.ElementAt(z).ToString(), Families.Family.Count()); } catch { } }
                                    }

                                    if (ProgressBar.Progress.WasTerminatedByUser)
                                    {
                                        try
                                        {
                                            if (Families != null && Families.Family != null && Families.Family.Count > 0) Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(Families, XMLFilePath);
                                        }
                                        catch (Exception ex)
                                        {
                                            try { LoggerUtilities.LoggingUtilities.WriteToLogFile("Finished Reading RFA Files, serialization error" + "\r\n" + ex.Message, string.Empty, Families.Family.Count()); } catch { }
                                        }
                                        _uiApp.DialogBoxShowing -= new EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs>(DialogWindowsManager.Application_DialogBoxShowing);
                                        if (ProgressBar.Progress.IsShown) { ProgressBar.Progress.Hide(true); }
                                        Utilities.InputOutputUtilities.DeleteFile(SBGlobalConstants.fullPathTemplateToCopy);
                                        return;
                                    }

                                    // The family is not added, and the checkpoint test is skipped
                                    // for this index.
                                    continue;
                                }
                            }
                            // Only families read without an exception reach the catalogue, and
                            // n_ok counts them.
                            Families.Family.Add(currentFamily);
                            n_ok = n_ok + 1;

                            // Cancel after an addition: the new record is already in the list and
                            // is saved with the rest.
                            if (ProgressBar.Progress.WasTerminatedByUser)
                            {
                                try
                                {
                                    if (Families != null && Families.Family != null && Families.Family.Count > 0) Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(Families, XMLFilePath);
                                }
                                catch (Exception ex)
                                {
                                    try { LoggerUtilities.LoggingUtilities.WriteToLogFile("Finished Reading RFA Files, serialization error" + "\r\n" + ex.Message, string.Empty, Families.Family.Count()); } catch { }
                                }
                                _uiApp.DialogBoxShowing -= new EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs>(DialogWindowsManager.Application_DialogBoxShowing);
                                Utilities.InputOutputUtilities.DeleteFile(SBGlobalConstants.fullPathTemplateToCopy);
                                if (ProgressBar.Progress.IsShown) { ProgressBar.Progress.Hide(true); }
                                return;
                            }

                            // sub_n advances by step only after a successful save. After a failed
                            // save, the next added file finds z past sub_n and sets the target to
                            // its own index plus step.
                            if (z == sub_n)
                            {
                                try
                                {
                                    if (Families != null && Families.Family != null && Families.Family.Count > 0) Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(Families, XMLFilePath);
                                    sub_n += step;
                                }
                                catch (Exception ex)
                                {
                                    // The failure is logged and the scan goes on. The next
                                    // checkpoint or the final save writes the catalogue again.
                                    try { LoggerUtilities.LoggingUtilities.WriteToLogFile("Finished Reading RFA Files, serialization error" + "\r\n" + ex.Message, string.Empty, Families.Family.Count()); } catch { }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any other failure for this file, from the preview, opening, reading
                            // or export, gets the same handling as the host-route catch: log,
                            // count, roll back and close, then continue, or save and return on
                            // cancel.
                            try { LoggerUtilities.LoggingUtilities.WriteToLogFile(ex.Message, RfaFilePaths.ElementAt(z).ToString(), Families.Family.Count()); } catch { }

                            n_fails -= 1;

                            // tr1 is still started when the failure came while the opened family
                            // was being read, so it is rolled back before the document closes
                            // without saving.
                            if (tr1 != null && tr1.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                            {
                                tr1.RollBack();
                            }

                            if (tr1 != null && tr2 == null)
                            {
                                tr1.Dispose();
                                try { familyDoc.Close(false); } catch (Exception ex1) { try { LoggerUtilities.LoggingUtilities.WriteToLogFile(ex1.Message, RfaFilePaths.ElementAt(z).ToString(), Families.Family.Count()); } catch { } }
                            }

                            if (tr2 != null && tr2.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                            {
                                tr2.RollBack();
                            }

                            if (tr2 != null)
                            {
                                tr2.Dispose();
                                try { imported_family_doc.Close(false); } catch (Exception ex1) { try { LoggerUtilities.LoggingUtilities.WriteToLogFile(ex1.Message, RfaFilePaths.ElementAt(z).ToString(), Families.Family.Count()); } catch { } }
                                try { newFamilyDoc.Close(false); } catch (Exception ex1) { try { LoggerUtilities.LoggingUtilities.WriteToLogFile(ex1.Message, RfaFilePaths.ElementAt(z).ToString(), Families.Family.Count()); } catch { } }
                            }
                            if (ProgressBar.Progress.WasTerminatedByUser)
                            {
                                try
                                {
                                    if (Families != null && Families.Family != null && Families.Family.Count > 0) Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(Families, XMLFilePath);
                                }
                                catch (Exception ex1)
                                {
                                    try { LoggerUtilities.LoggingUtilities.WriteToLogFile("Finished Reading RFA Files, serialization error" + "\r\n" + ex1.Message, string.Empty, Families.Family.Count()); } catch { }
                                }
                                _uiApp.DialogBoxShowing -= new EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs>(DialogWindowsManager.Application_DialogBoxShowing);
                                if (ProgressBar.Progress.IsShown) { ProgressBar.Progress.Hide(true); }
                                Utilities.InputOutputUtilities.DeleteFile(SBGlobalConstants.fullPathTemplateToCopy);
                                return;
                            }
                            continue;
                        }
                    }
                }

                // serialize XML
                try
                {
                    // Final save of the whole list, attempted a second time when the first attempt
                    // throws; an empty list is not written.
                    if (Families != null && Families.Family != null && Families.Family.Count > 0) Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(Families, XMLFilePath);

                }
                catch (Exception ex)
                {
                    try { LoggerUtilities.LoggingUtilities.WriteToLogFile("Finished Reading RFA Files, serialization error" + "\r\n" + ex.Message, string.Empty, Families.Family.Count()); } catch { }
                    try
                    {
                        if (Families != null && Families.Family != null && Families.Family.Count > 0) Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(Families, XMLFilePath);
                    }
                    catch (Exception exx)
                    {
                        try { LoggerUtilities.LoggingUtilities.WriteToLogFile("Finished Reading RFA Files, serialization error" + "\r\n" + exx.Message, string.Empty, Families.Family.Count()); } catch { }
                    }
                }

                // Removes a template copy left from the start of the scan or by a failed
                // host-route file.
                if (Utilities.InputOutputUtilities.FileExists(SBGlobalConstants.fullPathTemplateToCopy))
                {
                    Utilities.InputOutputUtilities.DeleteFile(SBGlobalConstants.fullPathTemplateToCopy);
                }
                _uiApp.DialogBoxShowing -= new EventHandler<Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs>(DialogWindowsManager.Application_DialogBoxShowing);
                ProgressBar.Progress.Hide();
                // n_ok is replaced with the path count, so the message shows n_fails over all
                // paths, skipped ones included.
                n_ok = n;

                // Disposal errors are ignored so the closing message still appears.
                if (pngCreator != null)
                {
                    try
                    {
                        pngCreator.Dispose();
                    }
                    catch { }
                }

                // Shows the remaining n_fails, a slash, the path count and the localized text, in
                // a box titled with the component display name.
                System.Windows.Forms.MessageBox.Show(n_fails.ToString() + "/" + n_ok.ToString() + Ac.Mui.Localization.GetString("messageElementsWereAddedSuccessfully"),
                        Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }
    }
}
