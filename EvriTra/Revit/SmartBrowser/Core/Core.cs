using Autodesk.Revit.UI;
using Ac.Mui;
using Ac.Mui.Utils;
using EvriTra.Revit.SmartBrowser.Applications;
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.ElementUtils;
using EvriTra.ElementUtils.TypeCatalogUtilities;
using EvriTra.Revit.DwfxViewer.Forms;
using EvriTra.Revit.SmartBrowser.Forms;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Revit.SmartBrowser.SubCategories;
using EvriTra.Revit.SmartBrowser.SharedParameterCreationManager;
using EvriTra.Utilities;
using System;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.Core
{
    /// <summary>
    /// The dispatcher the commands hand their action to: it starts the form or logic of the job the
    /// action names and keeps the Result the command returns to the host.
    /// </summary>
    public class Core
    {
        public UIApplication uiApp;
        public string action;
        public string actionParam;
        public Result Result = Result.Cancelled;

        /// <summary>
        /// Sets the language of the add-in's strings from the application domain (English by
        /// default) and puts the host's culture back.
        /// </summary>
        public static void SetLocalization()
        {
            Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            Culture.ResetCurrentCultureToOriginal();
        }

        public void Start()
        {
            ConfigAppDomain.InitAppDomain(Localization.Language, Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90, Commands.EHelpWeb.GetHelpURL(), Common.CurrentComponent.Component.DisplayName);
            switch (action)
            {
                case "XMLManager":
                    using (var form = new FormBrowserOptions(uiApp))
                    {
                        form.InitializeBrowserOptions();
                        form.InitializeBrowserOptionsCompany();
                        form.ShowDialog();
                    }
                    Result = Result.Succeeded;
                    break;
                case "InternalFamilyBrowser":
                    using (var form = new InternalFamilyLoadAndSearchForm(uiApp, StartUp.ProSB))
                    {
                        form.ShowDialog();
                    }
                    Result = Result.Succeeded;
                    break;
                case "CommandUpdateFamiliesFromLibraryWithSmartFamilyBrowser":
                    StartFamilyReload();
                    break;
                case "FamilyBrowser":
                    StartFamilyBrowser();
                    break;
                case "ProjectFamilyBrowser":
                    StartProjectFamilyBrowser();
                    break;
                case "CommandSubCategoriesDataLoadConfiguration":
                    using (FormSubCategoriesConfiguration form = new FormSubCategoriesConfiguration(SubCategoriesTable.GetFilePath()))
                    {
                        Result = form.ShowDialog() == DialogResult.OK ? Result.Succeeded : Result.Cancelled;
                    }
                    break;
                case "CreateSubCategory":
                    CreateSubCategory();
                    break;
                case "CreateSharedParameters":
                    CreateSharedParameters();
                    break;
                case "CommandModifyFamilies":
                    // A new modification job on a library, in the family editor (SB_BidBrowser2).
                    Result = ModifyManager.FormModifyFamilies.ShowForNewJob(uiApp) ? Result.Succeeded : Result.Cancelled;
                    break;
                case "CommandOpenAndModifyFamilies":
                    // A saved job, picked from the saved jobs, in the family editor.
                    Result = ModifyManager.FormModifyFamilies.ShowForSavedJob(uiApp) ? Result.Succeeded : Result.Cancelled;
                    break;
                case "CommandUpdateFamiliesFromModifyForm":
                    // The project's families that differ from a library's, reloaded from it.
                    Result = ProjectManager.FormReloadFamilies.ShowForActiveProject(uiApp) ? Result.Succeeded : Result.Cancelled;
                    break;
                case "UpdateFamily":
                    UpdateFamily();
                    break;
                case "CommandTransferUnits":
                    TransferUnits();
                    break;
                case "CommandUpgradeFamilies":
                    UpgradeFiles("CommandUpgradeFamilies", "*.rfa");
                    break;
                case "CommandUpgradeProjects":
                    UpgradeFiles("CommandUpgradeProjects", "*.rvt|*.rte");
                    break;
                case "PurgeFamily":
                    PurgeFamily();
                    break;
                case "ExportImageForSell":
                    using (SellForm form = new SellForm(uiApp))
                    {
                        form.ShowDialog();
                    }
                    Result = Result.Succeeded;
                    break;
                case "CommandExportFamilyToTypeCatalog":
                    ExportFamilyToTypeCatalog();
                    break;
                case "CommandGeneralConfiguration":
                    using (var form = new FormGeneralConfiguration())
                    {
                        Result = form.ShowDialog() == DialogResult.OK ? Result.Succeeded : Result.Cancelled;
                    }
                    break;
                case "cImportDwfx":
                    ImportDwfx();
                    break;
                default:
                    TaskDialog.Show(Resources.SoftwareName, "Unknown action: " + action);
                    Result = Result.Failed;
                    break;
            }
        }

        /// <summary>
        /// The browser in reload mode: the library's families that differ from the open project's,
        /// to reload them. Without an open project there is nothing to reload.
        /// </summary>
        private void StartFamilyReload()
        {
            if (uiApp.ActiveUIDocument == null || uiApp.ActiveUIDocument.Document == null || uiApp.ActiveUIDocument.Document.IsFamilyDocument)
            {
                TaskDialog.Show(Resources.SoftwareName, Localization.GetString("messageOpenProjectFirst"));
                Result = Result.Failed;
                return;
            }
            using (var form = new InternalFamilyLoadAndSearchForm(uiApp, StartUp.ProSB) { FamilyReloadMode = true })
            {
                form.ShowDialog();
            }
            Result = Result.Succeeded;
        }

        /// <summary>
        /// The browser in a window of its own beside the host, one at a time; the start-up's
        /// shutdown closes it.
        /// </summary>
        private void StartFamilyBrowser()
        {
            if (Applications.Utilities.FamilyBrowserForm == null || Applications.Utilities.FamilyBrowserForm.IsDisposed)
            {
                Applications.Utilities.FamilyBrowserForm = new InternalFamilyLoadAndSearchForm(uiApp, StartUp.ProSB);
                Applications.Utilities.FamilyBrowserForm.Show();
            }
            else
            {
                Applications.Utilities.FamilyBrowserForm.Activate();
            }
            Result = Result.Succeeded;
        }

        /// <summary>
        /// The families of the open project; without an open project there is nothing to browse.
        /// </summary>
        private void StartProjectFamilyBrowser()
        {
            if (uiApp.ActiveUIDocument == null || uiApp.ActiveUIDocument.Document == null || uiApp.ActiveUIDocument.Document.IsFamilyDocument)
            {
                TaskDialog.Show(Resources.SoftwareName, Localization.GetString("messageOpenProjectFirst"));
                Result = Result.Failed;
                return;
            }
            using (var form = new FormProjectFamilyBrowser(uiApp))
            {
                form.ShowDialog();
            }
            Result = Result.Succeeded;
        }

        /// <summary>
        /// Stamps the version and update-date parameters into the families of a folder (UpdateFamilyManager).
        /// </summary>
        private void UpdateFamily()
        {
            using (FormResaveOptions form = new FormResaveOptions(Localization.GetString("commandUpdateFamilyWithParameter"), "*.rfa", false))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                new UpdateFamilyManager(uiApp, new HashSet<string>(form.GetFilePaths()), form.DeleteBackupFiles, form.RootPath);
                Result = Result.Succeeded;
            }
        }

        /// <summary>
        /// Resaves the files of a folder that match the filters in the running version (FamilyVersionUpgrade).
        /// </summary>
        private void UpgradeFiles(string titleKey, string filters)
        {
            using (FormResaveOptions form = new FormResaveOptions(Localization.GetString(titleKey), filters, false))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                new FamilyVersionUpgrade(uiApp, form.GetFilePaths(), form.DeleteBackupFiles, form.RootPath, filters);
                Result = Result.Succeeded;
            }
        }

        /// <summary>
        /// Copies the units of a template (the active document by default) into the families of a folder.
        /// </summary>
        private void TransferUnits()
        {
            using (FormResaveOptions form = new FormResaveOptions(Localization.GetString("CommandTransferUnits"), "*.rfa", true))
            {
                form.TemplatePath = uiApp.ActiveUIDocument?.Document.PathName ?? string.Empty;
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                bool opened = false;
                Document templateDoc = DocumentUtils.FindOrOpenDocument(form.TemplatePath, uiApp.Application, ref opened);
                new FamilyVersionUpgrade().TransferUnits(uiApp, templateDoc, form.GetFilePaths(), form.DeleteBackupFiles, form.RootPath, form.Filters);
                if (!opened)
                {
                    templateDoc.Close(false);
                }
                Result = Result.Succeeded;
            }
        }

        /// <summary>
        /// Purges the chosen family files with the options of the purge settings (FamilyCleaner);
        /// each cleaned file replaces the original.
        /// </summary>
        private void PurgeFamily()
        {
            using (CleanSettingsForm cleanSettingsForm = new CleanSettingsForm())
            {
                if (cleanSettingsForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    dialog.Filter = "Revit family (*.rfa)|*.rfa";
                    dialog.Multiselect = true;
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    FamilyCleaner cleaner = new FamilyCleaner();
                    foreach (string familyPath in dialog.FileNames)
                    {
                        cleaner.CleanFamily(uiApp, null, familyPath, cleanSettingsForm.CleanSettings, true);
                    }
                }
                Result = Result.Succeeded;
            }
        }

        /// <summary>
        /// Creates the selected sub-categories of the table in the active family document, or in a
        /// chosen family file, and saves it.
        /// </summary>
        private void CreateSubCategory()
        {
            Document familyDocument = GetActiveOrChosenFamilyDocument(out bool openedHere);
            if (familyDocument == null)
            {
                return;
            }
            string log = string.Empty;
            Transaction transaction = new Transaction(familyDocument);
            transaction.Start(Localization.GetString("commandCreateSubCategory"));
            int created = SubCategoriesTable.CreateSubCategories(familyDocument, SubCategoriesTable.Read(SubCategoriesTable.GetFilePath()), ref log);
            transaction.Commit();
            familyDocument.Save();
            if (openedHere)
            {
                familyDocument.Close(false);
            }
            TaskDialog.Show(ConfigAppDomain.GetComponentDisplayName(), string.Format(Localization.GetString("messageSubCategoriesCreated"), created) + (string.IsNullOrEmpty(log) ? string.Empty : "\r\n" + log));
            Result = Result.Succeeded;
        }

        /// <summary>
        /// Adds the shared parameters ticked in a shared-parameter file to the families of a
        /// folder, and remembers the rows created (SBGlobalConstants.File_SharedParametersSelectedRowsFile).
        /// </summary>
        private void CreateSharedParameters()
        {
            string title = Localization.GetString("commandCreateSharedParameters");
            List<DataRow> rows;
            using (SharedParameterCreationManagerForm form = new SharedParameterCreationManagerForm(uiApp, new List<string>(), null) { ReturnOnlySelectedRows = true, Text = title })
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                rows = form.GetSelectedRowsForCreation.ToList();
            }
            if (rows.Count == 0)
            {
                TaskDialog.Show(ConfigAppDomain.GetComponentDisplayName(), Localization.GetString("messageNoSharedParametersSelected"));
                return;
            }
            List<string> familyPaths;
            using (FormResaveOptions options = new FormResaveOptions(title, "*.rfa", false))
            {
                if (options.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                familyPaths = options.GetFilePaths().Where(path => !CommonFunctions.CommonFunctions.CheckIfFileIsBackupFile(path)).ToList();
            }

            string log = string.Empty;
            int changedFamilies = 0;
            foreach (string familyPath in familyPaths)
            {
                Document familyDocument = null;
                try
                {
                    familyDocument = uiApp.Application.OpenDocumentFile(familyPath);
                    Transaction transaction = new Transaction(familyDocument);
                    transaction.Start(title);
                    foreach (DataRow row in rows)
                    {
                        ExternalDefinition definition = (ExternalDefinition)row[SharedCreationManagerConstants.column_ParameterDefinition];
                        if (familyDocument.FamilyManager.get_Parameter(definition.Name) == null)
                        {
                            familyDocument.FamilyManager.AddParameter(definition, GroupTypeId.IdentityData, (bool)row[SharedCreationManagerConstants.column_IsInstance]);
                        }
                    }
                    transaction.Commit();
                    familyDocument.Save();
                    changedFamilies++;
                }
                catch (Exception ex)
                {
                    log += string.Format("{0}: {1}\r\n", familyPath, ex.Message);
                }
                finally
                {
                    familyDocument?.Close(false);
                }
            }

            SelectedRowsToRemember remembered = new SelectedRowsToRemember(rows.Select(row => new List<ColumnNameValue>
            {
                new ColumnNameValue(SharedCreationManagerConstants.column_ParameterName, Convert.ToString(row[SharedCreationManagerConstants.column_ParameterName])),
                new ColumnNameValue(SharedCreationManagerConstants.column_FilePath, Convert.ToString(row[SharedCreationManagerConstants.column_FilePath])),
            }).ToList());
            ApplicationData.SerializeXml(remembered, SBGlobalConstants.File_SharedParametersSelectedRowsFile);

            TaskDialog.Show(ConfigAppDomain.GetComponentDisplayName(), string.Format(Localization.GetString("messageSharedParametersCreated"), rows.Count, changedFamilies, familyPaths.Count) + (string.IsNullOrEmpty(log) ? string.Empty : "\r\n" + log));
            Result = Result.Succeeded;
        }

        /// <summary>
        /// Writes the type catalog (.txt beside the .rfa) of the active family document, or of a
        /// chosen family file, from its types and type parameter values.
        /// </summary>
        private void ExportFamilyToTypeCatalog()
        {
            Document familyDocument = GetActiveOrChosenFamilyDocument(out bool openedHere);
            if (familyDocument == null)
            {
                return;
            }
            // Families of a category that takes no type catalog get none.
            TypeCatalogInfo typeCatalog = FamilyUtility.CheckIfCategoryIsValidForTypeCatalogExport(familyDocument.OwnerFamily.FamilyCategoryId) ? TypeCatalogInfo.GenerateTypeCatalog(familyDocument) : null;
            if (typeCatalog != null && typeCatalog.Export())
            {
                TaskDialog.Show(ConfigAppDomain.GetComponentDisplayName(), string.Format(Localization.GetString("messageTypeCatalogExported"), typeCatalog.FilePath));
                Result = Result.Succeeded;
            }
            else
            {
                TaskDialog.Show(ConfigAppDomain.GetComponentDisplayName(), string.Format(Localization.GetString("messageTypeCatalogNotExported"), familyDocument.PathName));
                Result = Result.Failed;
            }
            if (openedHere)
            {
                familyDocument.Close(false);
            }
        }

        /// <summary>
        /// The active document when it is a family; else a family file the user chooses, opened here
        /// (openedHere). Null, after a message, when none is chosen or the file is not a family.
        /// </summary>
        private Document GetActiveOrChosenFamilyDocument(out bool openedHere)
        {
            openedHere = false;
            Document document = uiApp.ActiveUIDocument?.Document;
            if (document != null && document.IsFamilyDocument)
            {
                return document;
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Revit family (*.rfa)|*.rfa";
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                document = uiApp.Application.OpenDocumentFile(dialog.FileName);
                openedHere = true;
            }
            if (!document.IsFamilyDocument)
            {
                TaskDialog.Show(ConfigAppDomain.GetComponentDisplayName(), Localization.GetString("message002"));
                document.Close(false);
                return null;
            }
            return document;
        }

        /// <summary>
        /// Shows a chosen DWFx file in the DWFx viewer (part 012).
        /// </summary>
        private void ImportDwfx()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "DWFx (*.dwfx)|*.dwfx";
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                string captions = string.Join("+++++", Localization.GetString("cImportDwfx"), Localization.GetString("labelSelectDWFXFile"), Localization.GetString("labelSections"), Localization.GetString("buttonClose"));
                using (DwfForm form = new DwfForm(new[] { captions, dialog.FileName }))
                {
                    form.ShowDialog();
                }
                Result = Result.Succeeded;
            }
        }

        /// <summary>
        /// The job's form or logic is not in this build yet: says so and fails the command.
        /// </summary>
        private void NotAvailableYet(string job)
        {
            TaskDialog.Show(Resources.SoftwareName, job + " is not available yet.");
            Result = Result.Failed;
        }
    }
}
