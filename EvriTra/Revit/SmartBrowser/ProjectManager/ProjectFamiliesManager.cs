/*
 * Finds families in the active Revit document that match library families whose file exists
 * locally or at a URL, and keeps those a comparison reports as different; it also reloads a list
 * of family files into the document. The search collects Family elements, then builds a name-keyed
 * dictionary of library candidates together with the document families that matched, and finally
 * filters the candidates by comparison. The reload step can ask whether to overwrite parameter
 * values, chooses load options from the answer, and attaches a dialog handler only for the
 * duration of the load. It loads every file in one transaction and adds successful loads to the
 * caller's counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Ac.Mui;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using EvriTra.ElementExtentions.FamilyLoaderOptions;
using EvriTra.ProgressBar;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Utilities.WebUtils;

namespace EvriTra.Revit.SmartBrowser.ProjectManager
{
    public class ProjectFamiliesManager
    {
        /// <summary>
        /// Every method reads uiApp.ActiveUIDocument.Document when it runs, so it works on
        /// whichever document is active at that moment.
        /// </summary>
        private UIApplication uiApp;

        public ProjectFamiliesManager(UIApplication uiApp)
        {
            this.uiApp = uiApp;
        }

        #region Reload families

        /// <summary>
        /// Returns null when the name search finds no candidates or fails. Once candidates exist,
        /// or if an exception is caught, it returns a list, possibly empty, so callers must handle
        /// both null and empty.
        /// </summary>
        public List<oFamily> SearchForSameFamiliesForRealoadInProject(
            Families libraryFamilies, bool compareInstanceParameters, bool checkForNewTypes = true)
        {
            List<oFamily> res = null;

            try
            {
                FilteredElementCollector col = new FilteredElementCollector(uiApp.ActiveUIDocument.Document);
                List<Element> allElems = col.OfClass(typeof(Family)).ToList<Element>();
                // ToList has already copied the elements into a list, so disposing the collector
                // here does not affect allElems.
                col.Dispose();
                if (allElems != null)
                {

                    List<Element> documentFamiliesWithSameName = new List<Element>();
                    // Fills documentFamiliesWithSameName with only the document families that had
                    // at least one library match; only those reach the comparison.
                    Dictionary<string, List<oFamily>> foundLibFamilies = SearchForFamiliesInDocumentWithSameNameAsInLibrary(
                        libraryFamilies, allElems, ref documentFamiliesWithSameName);
                    if (foundLibFamilies != null && foundLibFamilies.Count > 0)
                    {
                        res = CompareFoundFamiliesWithDocumentFamilies(
                            documentFamiliesWithSameName, foundLibFamilies, compareInstanceParameters, checkForNewTypes);
                        if (res == null) res = new List<oFamily>();
                    }
                }
            }
            catch (Exception eex)
            {
                if (res == null) res = new List<oFamily>();
            }

            return res;
        }

        
        /// <summary>
        /// Each document family is compared against every library candidate with its name, and each
        /// candidate the comparison flags is kept. An exception anywhere ends the loop and returns
        /// what was collected so far.
        /// </summary>
        private List<oFamily> CompareFoundFamiliesWithDocumentFamilies(
            List<Element> documentFamilies,
            Dictionary<string, List<oFamily>> familiesWithSameName,
            bool compareInstanceParameters,
            bool checkForNewTypes = true
        )
        {
            List<oFamily> filteeredFamilies = new List<oFamily>();
            try
            {
                foreach (Family f in documentFamilies)
                {
                    // The lookup here is by name alone, because category was already matched
                    // during the name search.
                    if (f != null && familiesWithSameName.ContainsKey(f.Name))
                    {
                        List<oFamily> families = familiesWithSameName[f.Name];

                        if (families != null && families.Count > 0)
                        {
                            foreach (oFamily ff in families)
                            {
                                // Example: if the library holds two entries named like this family
                                // and both differ from it, both are added, so one document family
                                // can yield several results.
                                if (Revit.SmartBrowser.XMLDataClases.oFamilyUtils.CompareWithRevitFamilyForDifference(
                                    ff, f, uiApp.ActiveUIDocument.Document, compareInstanceParameters, checkForNewTypes
                                ))
                                {
                                    filteeredFamilies.Add(ff);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return filteeredFamilies;
        }

        /// <summary>
        /// A match needs an editable family with a non-blank name, an equal family name, a category
        /// equal to the family's category name, and a library path that exists as a file or URL. An
        /// exception for one family skips only that family, while an outer failure returns null.
        /// </summary>
        private Dictionary<string, List<oFamily>> SearchForFamiliesInDocumentWithSameNameAsInLibrary(
            Families libraryFamilies, List<Element> documentFamilies, ref List<Element> documentFamiliesWithSameName)
        {
            try
            {
                Dictionary<string, List<oFamily>> foundLibFamilies = new Dictionary<string, List<oFamily>>();

                // The ref list may arrive as null and is created here, so the caller always gets a
                // list back.
                if (documentFamiliesWithSameName == null)
                    documentFamiliesWithSameName = new List<Element>();

                foreach (Element fam1 in documentFamilies)
                {
                    if (fam1 != null)
                    {
                        Family fam = fam1 as Family;
                        if (fam != null && fam.IsEditable &&
                            !string.IsNullOrWhiteSpace(fam.Name))
                        {
                            try
                            {
                                // The query is deferred: Count and the foreach below each evaluate
                                // it, so the file and URL existence checks can run twice per
                                // entry. Because of &&, those checks run only for entries whose
                                // name and category already match.
                                var s2 = libraryFamilies.Family.Where(family =>
                                    family.FamilyName == fam.Name &&
                                    family.Category == fam.FamilyCategory.Name &&
                                    (InputOutputUtilities.FileExists(family.Path) ||
                                    URLUtils.FileExists(family.Path)));
                                if (s2 != null && s2.Count() > 0)
                                {
                                    // pojebalo se v libary je družina podvojena
                                    foreach (oFamily f2 in s2)
                                    {
                                        // The key is the library FamilyName, which here equals the
                                        // document family's Name, so the comparison step can look
                                        // it up by f.Name.
                                        if (!foundLibFamilies.ContainsKey(f2.FamilyName))
                                        {
                                            foundLibFamilies.Add(f2.FamilyName, new List<oFamily>()
                                            {
                                                f2
                                            });
                                        }
                                        else
                                        {
                                            foundLibFamilies[f2.FamilyName].Add(f2);
                                        }
                                    }
                                    // Each document family is added once, however many library
                                    // entries matched it.
                                    documentFamiliesWithSameName.Add(fam);
                                }
                            }
                            catch { }
                        }
                    }
                }

                return foundLibFamilies;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Each selectedFamilies item is a path handed to the download helper. reloadedCount is
        /// incremented, never reset, so the caller's starting value carries through.
        /// </summary>
        public void ReloadFamilies(List<string> selectedFamilies, bool useWindowSuppressForModless,
             bool showOverwriteQuestion, bool overwriteParameterValues,
            ref int reloadedCount)
        {
            DialogResult dresult       = DialogResult.Yes;
            if (showOverwriteQuestion)
            {
                dresult = MessageBox.Show(
                Localization.GetString("messageOverwirteParameterValues"),
                Common.CurrentComponent.Component.DisplayName,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question);
            }
            // Work proceeds when no question was asked or when the answer was Yes or No; Cancel
            // skips loading entirely.
            if (!showOverwriteQuestion || dresult == DialogResult.Yes || dresult == DialogResult.No)
            {
                // The handler is chosen by the same condition and answer used for removal after
                // the transaction, so subscription and unsubscription stay paired.
                if (showOverwriteQuestion & useWindowSuppressForModless)
                {
                    // odmakni okna samo za modelss
                    if (dresult == DialogResult.Yes)
                        uiApp.DialogBoxShowing += DialogWindowsManager.Application_DialogBoxShowingFamilyReloadOvevrite;
                    else
                        uiApp.DialogBoxShowing += DialogWindowsManager.Application_DialogBoxShowingFamilyReload;
                }


                // dodaj uporabnika, če je želel overwrite
                IFamilyLoadOptions loadOptions = null;
                // Overwriting happens on a Yes answer or whenever overwriteParameterValues is
                // true. Example: the question is shown, the user answers No, and the flag is true,
                // so the overwrite options are still used.
                if ((showOverwriteQuestion && dresult == DialogResult.Yes) | overwriteParameterValues)
                    loadOptions = new SBFamilyLoadOptionsOvewrite();
                else
                    loadOptions = new SBFamilyLoadOptionsDoNotOvewrite();

                // All files load inside one transaction, so loaded families are committed together
                // at the end.
                using (Transaction transaction = new Transaction(uiApp.ActiveUIDocument.Document))
                {
                    transaction.Start(ConfigAppDomain.GetComponentDisplayName());

                    Progress.Show(Localization.GetString("messageLoadingData"), true, false);
                    Progress.ProgressMargue();
                    foreach (string item in selectedFamilies)
                    {
                        try
                        {
                            Progress.SetComment(item);
                            Family loadedFamily = null;

                            string filePath = item;
                            // filePath2 starts equal to the input path, and the download helper
                            // may replace it and fill fileSave.
                            string filePath2 = filePath;
                            string fileSave = string.Empty;
                            FamilyUtility.DownloadFamilyFiles(
                                filePath, ref filePath2, ref fileSave);

                            // Only loads that LoadFamily reports as successful raise the count.
                            if (uiApp.ActiveUIDocument.Document.LoadFamily(
                                filePath2, loadOptions, out loadedFamily))
                            {
                                reloadedCount++;
                            }

                            // A changed path marks a temporary copy, so it and fileSave are
                            // deleted after each load attempt, whether or not the load succeeded.
                            if (filePath2 != filePath)
                            {
                                // to je za URL - pobrali smo ga na lokalni disk
                                InputOutputUtilities.DeleteFile(filePath2);
                                InputOutputUtilities.DeleteFile(fileSave);
                            }
                        }
                        catch (Exception eex)
                        {
                            // A failing item is logged and skipped, and the remaining items still
                            // load.
                            LoggingUtilities.WriteToLogFile(eex);
                        }
                    }

                    // The commit runs even when every item failed.
                    transaction.Commit();
                }




                // The handler must be removed with the same condition, or it would stay attached
                // to uiApp after the reload.
                if (showOverwriteQuestion & useWindowSuppressForModless)
                {
                    // vzop odmaknjena okna
                    if (dresult == DialogResult.Yes)
                        uiApp.DialogBoxShowing -= DialogWindowsManager.Application_DialogBoxShowingFamilyReloadOvevrite;
                    else
                        uiApp.DialogBoxShowing -= DialogWindowsManager.Application_DialogBoxShowingFamilyReload;
                }

                // Hide is guarded by IsShown, so it is called only while the progress window is
                // visible.
                if (Progress.IsShown)
                    Progress.Hide();

                
            }
        }
        #endregion
    }
}
