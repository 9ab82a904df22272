using Autodesk.Revit.UI;
using Ac.Mui;
using Ac.Mui.Utils;
using System.Windows.Forms;
using EvriTra.Revit.SmartBrowser.Forms;
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.Utilities.AppDomainUtils;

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
                    // FormBrowserOptions(uiApp): InitializeBrowserOptions(), InitializeBrowserOptionsCompany(), ShowDialog().
                    NotAvailableYet("XML Manager (FormBrowserOptions)");
                    break;
                case "InternalFamilyBrowser":
                    // InternalFamilyLoadAndSearchForm(uiApp, StartUp.ProSB).
                    NotAvailableYet("Internal Family Browser (InternalFamilyLoadAndSearchForm)");
                    break;
                case "CommandUpdateFamiliesFromLibraryWithSmartFamilyBrowser":
                    // InternalFamilyLoadAndSearchForm(uiApp, StartUp.ProSB) with FamilyReloadMode = true.
                    NotAvailableYet("Update Families from Library (InternalFamilyLoadAndSearchForm, reload mode)");
                    break;
                case "FamilyBrowser":
                    // The external browser window, closed again by Utilities.FamilyBrowserFormShutDown.
                    NotAvailableYet("Family Browser (external window)");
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
                    // UpdateFamilyManager with FailureManagerForUpdate.
                    NotAvailableYet("Update Family with Parameters (UpdateFamilyManager)");
                    break;
                case "CommandTransferUnits":
                    // FamilyVersionUpgrade.TransferUnits.
                    NotAvailableYet("Transfer Units (FamilyVersionUpgrade)");
                    break;
                case "CommandUpgradeFamilies":
                    // FamilyVersionUpgrade over "*.rfa".
                    NotAvailableYet("Upgrade Families (FamilyVersionUpgrade)");
                    break;
                case "CommandUpgradeProjects":
                    // FamilyVersionUpgrade over "*.rvt|*.rte".
                    NotAvailableYet("Upgrade Projects (FamilyVersionUpgrade)");
                    break;
                case "PurgeFamily":
                    // CleanSettingsForm, then FamilyCleaner.CleanFamily.
                    NotAvailableYet("Purge Family (FamilyCleaner)");
                    break;
                case "ExportImageForSell":
                    NotAvailableYet("Export Image for Sale");
                    break;
                case "CommandExportFamilyToTypeCatalog":
                    NotAvailableYet("Export Family to Type Catalog");
                    break;
                case "CommandGeneralConfiguration":
                    using (var form = new FormGeneralConfiguration())
                    {
                        Result = form.ShowDialog() == DialogResult.OK ? Result.Succeeded : Result.Cancelled;
                    }
                    break;
                case "cImportDwfx":
                    NotAvailableYet("Import DWFx");
                    break;
                default:
                    TaskDialog.Show(Resources.SoftwareName, "Unknown action: " + action);
                    Result = Result.Failed;
                    break;
            }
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
        /// The job's form or logic is not in this build yet: says so and fails the command.
        /// </summary>
        private void NotAvailableYet(string job)
        {
            TaskDialog.Show(Resources.SoftwareName, job + " is not available yet.");
            Result = Result.Failed;
        }
    }
}
