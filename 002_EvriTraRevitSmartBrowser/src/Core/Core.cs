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
                    NotAvailableYet("Sub-categories Data Load Configuration");
                    break;
                case "CreateSubCategory":
                    NotAvailableYet("Create Sub-category");
                    break;
                case "CreateSharedParameters":
                    NotAvailableYet("Create Shared Parameters");
                    break;
                case "CommandModifyFamilies":
                    // SB_BidBrowser2 with XMLController, ConfigController and FormNamingConfiguration.
                    NotAvailableYet("Modify Families (SB_BidBrowser2)");
                    break;
                case "CommandOpenAndModifyFamilies":
                    NotAvailableYet("Open and Modify Families (SB_BidBrowser2)");
                    break;
                case "CommandUpdateFamiliesFromModifyForm":
                    // ProjectFamiliesManager.SearchForSameFamiliesForRealoadInProject, SB_Reload_BidBrowser2.
                    NotAvailableYet("Update Families from Library (ProjectFamiliesManager, SB_Reload_BidBrowser2)");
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
                    // CleanSettingsForm, then FamilyCleaner.CleanFamily.
                    NotAvailableYet("Purge Family (FamilyCleaner)");
                    break;
                case "ExportImageForSell":
                    NotAvailableYet("Export Image for Sale");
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
            TypeCatalogInfo typeCatalog = TypeCatalogInfo.GenerateTypeCatalog(familyDocument);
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
