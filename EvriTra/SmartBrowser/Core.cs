/*
 * Shared launcher for the command classes. A command creates a Core and passes itself to Start.
 * Core checks the license matching SmartBrowserVersion and then runs StartProtected.
 * StartProtected sets culture, language and app-domain information, and only then calls back the
 * command's own Start. After that it records the outcome in Result, sends a usage event with the
 * command's localized name, and initializes the survey. Commands read Result after Start returns.
 * Result stays Cancelled whenever the callback never ran.
 */
using Ac.Mui;
using Ac.Mui.Utils;
using Ac.Products;
using Ac.Revit.Menu;
using EvriTra.CommonControls;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.Repository;
using EvriTra.Revit.Extentions.Common.Culture;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.UnitUtilities;
using EvriTra.SmartBrowser.Commands;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Survey.BusinessLogic;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using Autodesk.Revit.UI;
using System;
using System.Windows;

namespace EvriTra.SmartBrowser
{
    public class Core
    {
        /// <summary>
        /// Process-wide setting that selects both the license check and the help address. Being
        /// public and static, it can be changed by other code.
        /// </summary>
        public static SmartBrowserType SmartBrowserVersion = SmartBrowserType.SmartBrowserPro;
        public Result Result { get; set; } = Result.Cancelled;
        private static UIControlledApplication _uIControlledApplication { get; set; }
        private ICommandStart _command { get; set; }

        public void Start(ICommandStart command)
        {
            // Stored first because StartProtected, possibly invoked later through the license
            // validator, calls back this command.
            _command = command;
            StartWithProtection();
        }

        public void StartWithProtection()
        {
            // Each licensed version passes StartProtected together with its specific license
            // check. LibraryLocal and LibraryNetwork share the simple license check.
            switch (SmartBrowserVersion)
            {
                case SmartBrowserType.SmartBrowserPower:
                    Licensing.LicencingValidation.StartIfValid(StartProtected, Licensing.Licenses.CheckForSmartBrowserPowerLicense);
                    break;
                case SmartBrowserType.SmartBrowserPro:
                    Licensing.LicencingValidation.StartIfValid(StartProtected, Licensing.Licenses.CheckForSmartBrowserProLicense);
                    break;
                case SmartBrowserType.LibraryLocal:
                case SmartBrowserType.LibraryNetwork:
                    Licensing.LicencingValidation.StartIfValid(StartProtected, Licensing.Licenses.CheckForSmartBrowserSimpleLicense);
                    break;
                case SmartBrowserType.LibraryServer:
                    Licensing.LicencingValidation.StartIfValid(StartProtected, Licensing.Licenses.CheckForLibraryManagerLicense);
                    break;
                // Versions with no license case, such as SmartBrowser and SmartBrowserFree, run
                // directly. Here exceptions are caught and shown instead of propagating.
                default:
                    try
                    { StartProtected(); }
                    catch (Exception e) { Ac.Gui.Forms.ExceptionHandler.Show(e); }
                    break;
            }
        }

        public void StartProtected()
        {
            // With global errors present the command is skipped, so Result stays Cancelled and no
            // usage event is sent.
            if (GlobalErrorHandler.HaveGlobalErrors())
                return;
            SetAppInfoAndLocalization();
            var commonCommon = new CommonControlsHack();
            var SmartBrowserWpfStyles = new Wpf.Styles.SmartBrowserWpfStylesHack();
            var commonWpfStyles = new TreeListViewControl.TreeListViewControlHack();
            var sbUI = new UI.SmartBrowserUIHack();

            // The command's own Start does the work; its result becomes Core.Result for the
            // caller.
            Result = _command.Start();

            // Uses the command's class name, mapped to a localized label, together with the result
            // text, for example Succeeded.
            Ga4Helper.SendCommandEventToGa(GetCommandTranslation(_command.GetType().Name), Result.ToString(), "None");
            SurveyHelper.InitializeSurvey();
        }

        internal static void SetAppInfoAndLocalization(UIControlledApplication application = null)
        {
            // Only a non-null argument replaces the stored application. Calls from commands pass
            // nothing and reuse the one stored earlier.
            if (application != null)
                _uIControlledApplication = application;
            Culture.ResetCurrentCultureToOriginal();
            Culture.SetEnglishDecimalNumberFormat();
            // The free edition takes its language from the system region. Other versions use the
            // desired UI language, with en passed as the default.
            if (SmartBrowserVersion == SmartBrowserType.SmartBrowserFree)
                Localization.Language = RegionUtils.GetCurrentCultureInfoTwoLettersForLanguageSet();
            else
                Localization.Language = ConfigAppDomain.GetDesiredLanguage(CultureUtils.GetDesiredUiLanguageCode(_uIControlledApplication, "en"));

            try
            {
                // Builds the loading template path as the installed library location, then Metric,
                // then tmpForLoading.rvt. If this fails, the error is ignored and the previous
                // path is kept.
                SBGlobalConstants.FilePath_RfaTemplate = System.IO.Path.Combine(
                    LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation), "Metric", "tmpForLoading.rvt");
            }
            catch (Exception) { }

            // Touching CurrentComponent here triggers its static initialization. That
            // initialization throws when product information cannot be loaded.
            ConfigAppDomain.InitAppDomain(Localization.Language, Properties.Resources.ApplicationData_ProductG90, Properties.Resources.ApplicationData_SubProductG90, cEHelpWeb.GetHelpURL(), CurrentComponent.Component.DisplayName);
            ConfigAppDomain.SetComponentName(CurrentComponent.Component.Definition.Name);
        }

        /// <summary>
        /// Maps a command class name to its localized label. Names not listed, and the literal
        /// commandPurgeFamily entry matched by string, fall back to the raw class name.
        /// </summary>
        private string GetCommandTranslation(string commandName)
        {
            switch (commandName)
            {
                case nameof(cCreateSharedParameters): return SmartBrowserMui.GetString("commandCreateSharedParameters");
                case nameof(cCreateSubCategory): return SmartBrowserMui.GetString("commandCreateSubCategory");
                case nameof(cEHelpWeb): return SmartBrowserMui.GetString("commandHelp");
                case nameof(cLogin): return SmartBrowserMui.GetString("CommandLogin");
                case nameof(cModifyFamilies): return SmartBrowserMui.GetString("CommandModifyFamilies");
                case nameof(cAbout): return SmartBrowserMui.GetString("commandAbout");
                case "commandPurgeFamily": return SmartBrowserMui.GetString("commandPurgeFamily");
                case nameof(cOpenAndModifyFamilies): return SmartBrowserMui.GetString("CommandOpenAndModifyFamilies");
                case nameof(cProjectBrowser): return SmartBrowserMui.GetString("commandProjectFamilyBrowser");
                case nameof(cSubCategoriesDataLoadConfiguration): return SmartBrowserMui.GetString("commandSubCategoriesDataLoadConfiguration");
                case nameof(cTransferUnits): return SmartBrowserMui.GetString("CommandTransferUnits");
                case nameof(cUpdateFamiliesFromLibrary): return SmartBrowserMui.GetString("CommandUpdateFamiliesFromLibrary");
                case nameof(cUpgradeFamilies): return SmartBrowserMui.GetString("CommandUpgradeFamilies");
                case nameof(cUpgradeProjects): return SmartBrowserMui.GetString("CommandUpgradeProjects");
                default: return commandName;
            }
        }
    }
}
